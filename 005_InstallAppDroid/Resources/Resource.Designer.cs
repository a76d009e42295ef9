// Android resource ids of the app, as a Xamarin.Android build generates them from Resources/ (kept by hand here).
namespace InstallApp.Droid
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		public partial class Attribute
		{
			public const int MvxBind = 2130771968;
			public const int MvxDropDownItemTemplate = 2130771969;
			public const int MvxGroupItemTemplate = 2130771970;
			public const int MvxItemTemplate = 2130771971;
			public const int MvxLang = 2130771972;
		}

		public partial class Color
		{
			public const int status_new = 2130837504;
			public const int status_cancelled = 2130837505;
			public const int status_error = 2130837506;
			public const int status_completed = 2130837507;
			public const int toast_background = 2130837508;
			public const int placeholder = 2130837509;
		}

		public partial class Drawable
		{
			public const int dashboard_adjusttx = 2130903040;
			public const int dashboard_cancel = 2130903041;
			public const int dashboard_changehwtype = 2130903042;
			public const int dashboard_configureonline = 2130903056;
			public const int dashboard_jobs = 2130903057;
			public const int dashboard_linkeddoors = 2130903043;
			public const int dashboard_lock = 2130903058;
			public const int dashboard_locksettings = 2130903044;
			public const int dashboard_logout = 2130903059;
			public const int dashboard_makedual = 2130903045;
			public const int dashboard_makele = 2130903046;
			public const int dashboard_manageleds = 2130903060;
			public const int dashboard_managelinkedaddresses = 2130903047;
			public const int dashboard_manufacturertest = 2130903061;
			public const int dashboard_notes = 2130903048;
			public const int dashboard_open = 2130903062;
			public const int dashboard_readlogs = 2130903063;
			public const int dashboard_readstatus = 2130903064;
			public const int dashboard_replaceunit = 2130903065;
			public const int dashboard_restore = 2130903066;
			public const int dashboard_testlock = 2130903067;
			public const int dashboard_updateapp = 2130903068;
			public const int dashboard_updatedfu = 2130903049;
			public const int icon = 2130903050;
			public const int jobaddress_cancelled = 2130903051;
			public const int jobaddress_completed = 2130903052;
			public const int jobaddress_error = 2130903053;
			public const int jobaddress_new = 2130903054;
			public const int shape_toast = 2130903055;
		}

		public partial class Id
		{
			public const int additionalinfo = 2130968576;
			public const int authView = 2130968577;
			public const int AutoCompleteTextView = 2130968578;
			public const int callIcon = 2130968579;
			public const int callLayout = 2130968580;
			public const int colorBox = 2130968581;
			public const int contentFrame = 2130968582;
			public const int customerEditText = 2130968583;
			public const int detailsIcon = 2130968584;
			public const int detailsLayout = 2130968585;
			public const int done = 2130968586;
			public const int groupBoxView = 2130968587;
			public const int highlight = 2130968588;
			public const int itemImage = 2130968589;
			public const int jobAddressAddress = 2130968590;
			public const int jobAddressBluetoothAddress = 2130968591;
			public const int jobAddressEndDate = 2130968592;
			public const int jobAddressStartDate = 2130968593;
			public const int jobAddressStreet = 2130968594;
			public const int JobView_CancelledAddressesListView = 2130968595;
			public const int JobView_CancelledAddressesTab_Underline = 2130968596;
			public const int JobView_CompletedAddressesListView = 2130968597;
			public const int JobView_CompletedAddressesTab_Underline = 2130968598;
			public const int JobView_DetailsView = 2130968599;
			public const int JobView_ExpandDetailsButton = 2130968600;
			public const int JobView_MinimizeDetailsButton = 2130968601;
			public const int JobView_NewAddressesListView = 2130968602;
			public const int JobView_NewAddressesTabUnderline = 2130968603;
			public const int JobView_ShowAllAddressesButton = 2130968604;
			public const int JobView_ShowCancelledAddressesButton = 2130968605;
			public const int JobView_ShowCompletedAddressesButton = 2130968606;
			public const int JobView_ShowNewAddressesButton = 2130968607;
			public const int JobView_TotalAddressesListView = 2130968608;
			public const int JobView_TotalAddressesTab_Underline = 2130968609;
			public const int loginButton = 2130968610;
			public const int loginEdit = 2130968611;
			public const int Menu_Add = 2130968612;
			public const int Menu_DeleteRelations = 2130968613;
			public const int Menu_Done = 2130968614;
			public const int Menu_EditRelations = 2130968615;
			public const int Menu_MoreAddresses = 2130968616;
			public const int Menu_Refresh = 2130968617;
			public const int Menu_Save = 2130968618;
			public const int Menu_Search = 2130968619;
			public const int menuActionRefresh = 2130968620;
			public const int menuActionSearch = 2130968621;
			public const int moreToolsIcon = 2130968622;
			public const int moretoolsinfo = 2130968623;
			public const int moreToolsLayout = 2130968624;
			public const int neverShowAgain = 2130968625;
			public const int Notes = 2130968626;
			public const int notesIcon = 2130968627;
			public const int notesLayout = 2130968628;
			public const int passwordEditText = 2130968629;
			public const int privacyPolicyChckbox = 2130968630;
			public const int statusImage = 2130968631;
			public const int textViewNeverShowAgain = 2130968632;
		}

		public partial class Layout
		{
			public const int AdditionalToolsWizardView = 2131034112;
			public const int AdjustTx_AdjustTxView = 2131034113;
			public const int AvailableUnitsWizardView = 2131034114;
			public const int ChooseAuthMethodView = 2131034115;
			public const int CommentAndPhotoWizardView = 2131034116;
			public const int CompleteMountWizardView = 2131034117;
			public const int ConfigureLockWizardView = 2131034118;
			public const int DFUWizardView = 2131034119;
			public const int Dashboard_DashboardView = 2131034120;
			public const int ExternalAuthView = 2131034121;
			public const int FragmentQrScan = 2131034122;
			public const int JobAddresses_AfterDFUCheckView = 2131034123;
			public const int JobAddresses_History_AddCommentView = 2131034124;
			public const int JobAddresses_History_AdditionalToolsHistoryView = 2131034125;
			public const int JobAddresses_History_EditPerformedActionView = 2131034126;
			public const int JobAddresses_History_EditUsedToolBundlesCommentView = 2131034127;
			public const int JobAddresses_History_JobAddressHistoryView = 2131034128;
			public const int JobAddresses_JobAddressView = 2131034129;
			public const int JobAddresses_LinkedAddressesManagement_AddLinkedAddressView = 2131034130;
			public const int JobAddresses_LinkedAddressesManagement_ManageLinkedAddressesView = 2131034131;
			public const int JobAddresses_LinkedAddressesManagement_MoreAddressSuggestionsView = 2131034132;
			public const int JobAddresses_LinkedAddresssesView = 2131034133;
			public const int JobAddresses_ReadUnitStatusView = 2131034134;
			public const int JobListView = 2131034135;
			public const int Jobs_JobView = 2131034136;
			public const int Jobs_NewJobView = 2131034137;
			public const int LockSettingsView = 2131034138;
			public const int LoginView = 2131034139;
			public const int MainView = 2131034140;
			public const int OneButtonWizardView = 2131034141;
			public const int PerformedActionsWizardView = 2131034142;
			public const int SelectBoxImageWizardView = 2131034143;
			public const int SpecialDoorInstructionsWizardView = 2131034144;
			public const int SplashScreen = 2131034145;
			public const int TestLockAndQRListView = 2131034146;
			public const int TestLockDashboardView = 2131034147;
			public const int TestLockListView = 2131034148;
			public const int WizardView = 2131034149;
			public const int YesNoWizardView = 2131034150;
			public const int cell_joblist_itementry = 2131034151;
			public const int cell_joblist_itementry_street = 2131034152;
			public const int dialog_adjust_tx_binding = 2131034153;
			public const int expandable_listview_binding = 2131034154;
			public const int item_adjusttx = 2131034155;
			public const int item_authmethod = 2131034156;
			public const int item_autocomplete = 2131034157;
			public const int item_availableunit = 2131034158;
			public const int item_dashboard = 2131034159;
			public const int item_doorproperty = 2131034160;
			public const int item_history = 2131034161;
			public const int item_job = 2131034162;
			public const int item_linkedaddress = 2131034163;
			public const int item_managedlinkedaddress = 2131034164;
			public const int item_managedlinkedaddress_group = 2131034165;
			public const int item_parameter = 2131034166;
			public const int item_performedaction = 2131034167;
			public const int item_photo = 2131034168;
			public const int item_settings_checkbox = 2131034169;
			public const int item_settings_doubleswitch = 2131034170;
			public const int item_settings_doubleswitchhint = 2131034171;
			public const int item_settings_group = 2131034172;
			public const int item_settings_intstring = 2131034173;
			public const int item_settings_longstring = 2131034174;
			public const int item_settings_percentage = 2131034175;
			public const int item_settings_seekbar = 2131034176;
			public const int item_settings_switch = 2131034177;
			public const int item_suggestedaddress = 2131034178;
			public const int item_toolbundle = 2131034179;
			public const int item_toolbundle_group = 2131034180;
			public const int item_unit = 2131034181;
			public const int parameterlock_display_popup = 2131034182;
			public const int parameterlock_popup = 2131034183;
		}

		public partial class Menu
		{
			public const int AddLinkedAddress = 2131099648;
			public const int AdjustTx = 2131099649;
			public const int JobAddress = 2131099650;
			public const int JobAddressHistory = 2131099651;
			public const int ManageLinkedAddresses = 2131099652;
			public const int MoreAddressSuggestions = 2131099653;
			public const int Refresh = 2131099654;
			public const int SearchAndRefresh = 2131099655;
		}

		public partial class String
		{
			public const int app_name = 2131165184;
			public const int privacy_policy = 2131165185;
			public const int add_address = 2131165186;
			public const int add_job = 2131165187;
			public const int add_tools = 2131165188;
			public const int back = 2131165189;
			public const int classic = 2131165190;
			public const int comment = 2131165191;
			public const int complete = 2131165192;
			public const int configure = 2131165193;
			public const int customer_id = 2131165194;
			public const int dashboard = 2131165195;
			public const int default_settings = 2131165196;
			public const int external_login = 2131165197;
			public const int failed = 2131165198;
			public const int gallery = 2131165199;
			public const int info = 2131165200;
			public const int keep_settings = 2131165201;
			public const int keybox = 2131165202;
			public const int le = 2131165203;
			public const int @lock = 2131165204;
			public const int login = 2131165205;
			public const int login_name = 2131165206;
			public const int motorlock = 2131165207;
			public const int next = 2131165208;
			public const int no = 2131165209;
			public const int open = 2131165210;
			public const int password = 2131165211;
			public const int preset1 = 2131165212;
			public const int preset2 = 2131165213;
			public const int read = 2131165214;
			public const int read_all = 2131165215;
			public const int rescan = 2131165216;
			public const int save = 2131165217;
			public const int scan_qr = 2131165218;
			public const int staircase = 2131165219;
			public const int start_scan = 2131165220;
			public const int stop_scan = 2131165221;
			public const int strike = 2131165222;
			public const int success = 2131165223;
			public const int tab_all = 2131165224;
			public const int tab_cancelled = 2131165225;
			public const int tab_completed = 2131165226;
			public const int tab_new = 2131165227;
			public const int take_photo = 2131165228;
			public const int wizard = 2131165229;
			public const int wrong_address = 2131165230;
			public const int yes = 2131165231;
			public const int cancel = 2131165232;
		}

		public partial class Style
		{
			public const int Theme_Splash = 2131230720;
		}

		public partial class Styleable
		{
			public static int[] MvxBinding = new int[] { 2130771968, 2130771972 };
			public const int MvxBinding_MvxBind = 0;
			public const int MvxBinding_MvxLang = 1;
			public static int[] MvxExpandableListView = new int[] { 2130771970 };
			public const int MvxExpandableListView_MvxGroupItemTemplate = 0;
			public static int[] MvxListView = new int[] { 2130771969, 2130771970, 2130771971 };
			public const int MvxListView_MvxDropDownItemTemplate = 0;
			public const int MvxListView_MvxGroupItemTemplate = 1;
			public const int MvxListView_MvxItemTemplate = 2;
		}
	}
}
