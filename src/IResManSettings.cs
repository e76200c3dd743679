/*
 * Declares a single member that supplies a resources root path as a string.
 */
namespace ResourceMan
{
	public interface IResManSettings
    {
        string GetResourcesRoot();

    }
}
