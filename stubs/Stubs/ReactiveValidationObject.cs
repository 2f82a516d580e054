// Stand-in for ReactiveUI.Validation's ReactiveValidationObject (no release for ReactiveUI 20 here): only the
// ReactiveObject base and the Dispose(bool) hook that view models override are used.
namespace ReactiveUI.Validation.Helpers;

public abstract class ReactiveValidationObject : ReactiveObject
{
    protected virtual void Dispose(bool disposing)
    {
    }
}
