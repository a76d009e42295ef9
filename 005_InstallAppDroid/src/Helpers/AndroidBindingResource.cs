namespace InstallApp.Droid.Helpers
{
    /// <summary>
    /// The app's own binding attribute: the group header template of a grouped list, read from the
    /// MvxListView styleable next to MvvmCross's item template.
    /// </summary>
    public class AndroidBindingResource
    {
        public static AndroidBindingResource Instance { get; } = new AndroidBindingResource();

        public int BindableListGroupItemTemplateId => Resource.Styleable.MvxListView_MvxGroupItemTemplate;
    }
}
