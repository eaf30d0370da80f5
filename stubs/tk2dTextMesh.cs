// Stand-in for 2D Toolkit's text mesh: a label that holds its text.
public class tk2dTextMesh
{
	public string text;
}
