/*
 * An empty interface; it declares no members.
 */
namespace OcctCore.Interfaces.Models.Prerequisites;

public interface IPrerequisiteManager
{
}
