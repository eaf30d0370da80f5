// Stand-in for the native popup plug-in's device dialog: it writes "title: message" as a line.
public class MobileNativeMessage
{
	public MobileNativeMessage(string title, string message)
	{
		System.Console.WriteLine(title + ": " + message);
	}
}
