using System.Collections.ObjectModel;

namespace InstallApp.CoreNew.ViewModels.TestLock
{
    /// <summary>
    /// Talvatro settings group.
    /// Contains a list of Talvatro settings items representations.
    /// </summary>
    public class TalvatroSettingsGroup : ObservableCollection<TalvatroSettingsItemViewModel>
    {
        /// <summary>
        /// A titled collection of settings items, one for each group shown on screen.
        /// </summary>
        public TalvatroSettingsGroup(string title)
        {
            Title = title;
        }

        public string Title { get; set; }
    }
}
