// Stand-in for the Anti-Cheat Toolkit: InappController imports this namespace and uses none of its types.
namespace CodeStage.AntiCheat.ObscuredTypes
{
}
