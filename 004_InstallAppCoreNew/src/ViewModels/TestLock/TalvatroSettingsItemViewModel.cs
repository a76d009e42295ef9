/*
 * Abstract base for a single settings entry view model; it keeps the representation passed to its
 * constructor in a read-only property for subclasses and bindings.
 */
namespace InstallApp.CoreNew.ViewModels.TestLock
{
    /// <summary>
    /// Talvatro settings item view model. 
    /// </summary>
    public abstract class TalvatroSettingsItemViewModel : BaseBaseViewModel
    {
        protected TalvatroSettingsItemViewModel(TalvatroSettingsItemRepresentation itemRepresentation)
        {
            ItemRepresentation = itemRepresentation;
        }

        public TalvatroSettingsItemRepresentation ItemRepresentation { get; }
    }
}
