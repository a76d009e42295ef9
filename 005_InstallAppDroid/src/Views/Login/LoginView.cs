/*
 * Login screen fragment and the first fragment of its flow, so it shows no up arrow. It finds the
 * text fields, the login button and the privacy-policy checkbox, and renders the checkbox label as
 * HTML with clickable links. Any change to the login or customer text sets the view model's
 * PrivacyPolicy flag back to false. While the fragment is shown, the Done or Go key on the
 * password field presses the login button.
 */
using System;
using Android.Content;
using Android.Text;
using Android.Text.Method;
using Android.Widget;
using InstallApp.CoreNew.ViewModels.Login;

namespace InstallApp.Droid.Views.Login
{
    public sealed class LoginView : BaseFragmentView
	{
        private Button _loginButton;
        private Button _externalLogin;
        private EditText _passwordEditText;
        private EditText _loginEditText;
        private EditText _customerEditText;
        private CheckBox _privacyPolicyChckbox;

        protected override int LayoutId => Resource.Layout.LoginView;
        public override bool IsFirstFragment => true;

        protected override void OnViewCreated()
        {
            _passwordEditText = View.FindViewById<EditText>(Resource.Id.passwordEditText);
            _customerEditText = View.FindViewById<EditText>(Resource.Id.customerEditText);
            _loginEditText = View.FindViewById<EditText>(Resource.Id.loginEdit);

            _loginButton = View.FindViewById<Button>(Resource.Id.loginButton);
            _privacyPolicyChckbox = View.FindViewById<CheckBox>(Resource.Id.privacyPolicyChckbox);

            // LinkMovementMethod makes the links inside the HTML label clickable.
            _privacyPolicyChckbox.MovementMethod = LinkMovementMethod.Instance;
            _privacyPolicyChckbox.SetText(Android.Text.Html.FromHtml(GetString(Resource.String.privacy_policy)), TextView.BufferType.Normal);
            // Both fields share one handler, so editing either one clears the accepted privacy
            // policy.
            _loginEditText.TextChanged += _loginCustomerEditText_TextChanged;
            _customerEditText.TextChanged += _loginCustomerEditText_TextChanged;
        }

        void _loginCustomerEditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            (ViewModel as LoginViewModel).PrivacyPolicy = false;
        }

        private void _externalLogin_Click(object sender, EventArgs e)
        {
            StartActivityForResult(new Intent(Context, typeof(ChooseAuthMethodView)), 1);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The handler is attached on show and removed on hide, so each stop and start pair
            // leaves exactly one subscription.
            _passwordEditText.EditorAction += PassworEditText_EditorAction;
        }

        protected override void OnHidden()
        {
            _passwordEditText.EditorAction -= PassworEditText_EditorAction;
            base.OnHidden();
        }

        private void PassworEditText_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            if (e.ActionId == Android.Views.InputMethods.ImeAction.Done || e.ActionId == Android.Views.InputMethods.ImeAction.Go)
            {
                // PerformClick goes through the button's own click handling, the same as a tap.
                _loginButton.PerformClick();
            }
        }

    }

}
