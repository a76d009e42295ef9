using Android.Views;

namespace InstallApp.Droid.Helpers
{
    /// <summary>
    /// Gives a menu item a bindable Visible property.
    /// </summary>
    public class MenuItemWrapper
    {
        private readonly IMenuItem _menuItem;

        public MenuItemWrapper(IMenuItem menuItem)
        {
            _menuItem = menuItem;
        }

        public bool Visible
        {
            get => _menuItem.IsVisible;
            set => _menuItem.SetVisible(value);
        }
    }
}
