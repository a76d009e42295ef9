
/*
 * The ways a settings item can be represented, from strings to switches.
 */
namespace InstallApp.CoreNew.ViewModels.TestLock
{
    public enum TalvatroSettingsItemRepresentation
    {
        IntString,
        LongString,
        Switch,
        DoubleSwitch,
        DoubleSwitchHint,
        Percentage,
        Checkbox,
        SeekBar
    }
}
