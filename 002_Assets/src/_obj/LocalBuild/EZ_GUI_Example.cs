// Stands in for the examples namespace of EZ GUI, which UIFight imports and uses nothing from.
namespace EZ_GUI_Example {
}
