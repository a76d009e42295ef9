/*
 * Chooses each settings row's layout from the item's representation. Group headers always use
 * item_settings_group, whatever the attribute sets. Any other child falls back to the attribute's
 * item template. Because rows are recycled only on a matching template, each representation keeps
 * its own rows.
 */
using Android.Content;
using InstallApp.CoreNew.ViewModels.TestLock;

namespace InstallApp.Droid.Controls
{
    /// <summary>
    /// Lock settings: a titled header per settings group, and for each item the template of the
    /// control its representation asks for.
    /// </summary>
    public class TalvatroSettingsListAdapter : BindableExpandableListAdapter
    {
        public TalvatroSettingsListAdapter(Context context)
            : base(context)
        {
        }

        protected override int GetGroupTemplateId(object group) => Resource.Layout.item_settings_group;

        protected override int GetChildTemplateId(object child)
        {
            // A child that is not a TalvatroSettingsItemViewModel gives null here and reaches the
            // default case.
            switch ((child as TalvatroSettingsItemViewModel)?.ItemRepresentation)
            {
                case TalvatroSettingsItemRepresentation.IntString:
                    return Resource.Layout.item_settings_intstring;
                case TalvatroSettingsItemRepresentation.LongString:
                    return Resource.Layout.item_settings_longstring;
                case TalvatroSettingsItemRepresentation.Switch:
                    return Resource.Layout.item_settings_switch;
                case TalvatroSettingsItemRepresentation.DoubleSwitch:
                    return Resource.Layout.item_settings_doubleswitch;
                case TalvatroSettingsItemRepresentation.DoubleSwitchHint:
                    return Resource.Layout.item_settings_doubleswitchhint;
                case TalvatroSettingsItemRepresentation.Percentage:
                    return Resource.Layout.item_settings_percentage;
                case TalvatroSettingsItemRepresentation.Checkbox:
                    return Resource.Layout.item_settings_checkbox;
                case TalvatroSettingsItemRepresentation.SeekBar:
                    return Resource.Layout.item_settings_seekbar;
                // The default case also catches any representation not listed above.
                default:
                    return ItemTemplateId;
            }
        }
    }
}
