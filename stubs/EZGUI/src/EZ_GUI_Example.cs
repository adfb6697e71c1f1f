// Stands in for the examples namespace of EZ GUI, which UIFight imports and uses nothing from.
namespace EZ_GUI_Example {
	// a namespace reaches another assembly only with a type in it
	internal class Placeholder {
	}
}
