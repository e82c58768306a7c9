// Stand-in for the Spaghetti node-graph machine plug-in: the kinds of machine.
namespace Spaghetti {
	public enum MachineType {
		PGAI
	}
}
