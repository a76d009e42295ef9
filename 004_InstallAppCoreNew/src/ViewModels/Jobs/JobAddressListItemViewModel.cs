/*
 * Wraps one install job address for a list row. The wrapped JobAddress supplies display strings
 * for the start and end times, the call instructions, the extra tools and the Bluetooth address,
 * and phone numbers in text become tappable HTML links. ShowDetailsCommand opens or closes the
 * details area. Several properties read JobAddress without a null check, so it must be set before
 * they are bound.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Android.Text;
using GalsaNix.Services.Server;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.ToolBundles;

namespace InstallApp.CoreNew.ViewModels.Jobs
{
	public class JobAddressListItemViewModel : BaseBaseViewModel
	{
		private InstallJobAddress _jobAddress;
		private readonly ITalvatroServerDateTimeHelper _talvatroServerDateTimeHelper;
		private bool _showDetails;
		private ICommand _showDetailsCommand;

		public JobAddressListItemViewModel(ITalvatroServerDateTimeHelper talvatroServerDateTimeHelper)
		{
			_talvatroServerDateTimeHelper = talvatroServerDateTimeHelper;
		}

		public InstallJobAddress JobAddress
		{
			get { return _jobAddress; }
			set
			{
				_jobAddress = value;
				// Address is copied here and nowhere else; it becomes null when the job address
				// has no Address, and setting Address later does not change JobAddress.
				Address = _jobAddress.Address?.Name;
			}
		}

		public bool ShowDetails
		{
			get { return _showDetails; }
			set
			{
				_showDetails = value;
				RaisePropertyChanged(() => ShowDetails);
			}
		}

		public ICommand ShowDetailsCommand
		{
			// Created on first read and then reused; each run flips ShowDetails.
			get { return _showDetailsCommand ?? (_showDetailsCommand = new CoreCommand(SwitchShowDetails)); }
		}

		public bool HasToCall
		{
			get { return JobAddress?.CallInfo != null; }
		}

		public bool HasNotes
		{
			get { return !string.IsNullOrEmpty(JobAddress?.Description); }
		}

		public bool HasAdditionalTools
		{
			get { return JobAddress.Materials != null && JobAddress.Materials.Any(); }
		}

		public bool HasAnyDetails
		{
			// With notes only, this is true; it is false only when notes, tools and call info are
			// all absent.
			get { return HasNotes || HasAdditionalTools || HasToCall; }
		}

		public ISpanned JobAddressDescription => FormatPhoneNumbers(JobAddress.Description);

		public ISpanned FormattedCallInfo => FormatPhoneNumbers(CallInfo);

		/// <summary>
		/// The pattern matches an optional plus, a digit, at least three digits, hyphens, brackets
		/// or spaces, and a closing digit, so at least five characters: "+49 30 1234" becomes a
		/// tel: link, while "2024" is too short to match.
		/// </summary>
		private ISpanned FormatPhoneNumbers(string source)
		{
			return Html.FromHtml(Regex.Replace(source,
				@"[\+]?[0-9]{1}[0-9\-\(\)\ ]{3,}[0-9]{1}",
				m => "<a href = \"tel:" + m.Value + "\">" + m.Value + "</a>"));
		}

		public string StartDate
		{
			get
			{
				if (!JobAddress.StartDate.HasValue)
				{
					return string.Empty;
				}
				// The helper first turns the server value into UTC, and the result is then shifted
				// to the device time zone before it is compared with today's date.
				var localDate = _talvatroServerDateTimeHelper.ToLocalUtc(JobAddress.StartDate.Value).ToLocalTime();
				// Today gives the Today resource text. Any other day gives the abbreviated month
				// and a two-digit day, followed in both cases by a 24-hour time.
				var dateString = DateTime.Today == localDate.Date
					? Strings.Job.Today
					: localDate.ToString("MMM dd");
				return $"{dateString} {localDate.ToString("HH:mm")}";
			}
		}

		public string EndDate
		{
			get
			{
				// Uses the same formatting as StartDate, applied to EndDate.
				if (!JobAddress.EndDate.HasValue)
				{
					return string.Empty;
				}
				var localDate = _talvatroServerDateTimeHelper.ToLocalUtc(JobAddress.EndDate.Value).ToLocalTime();
				var dateString = DateTime.Today == localDate.Date
					? Strings.Job.Today
					: localDate.ToString("MMM dd");
				return $"{dateString} {localDate.ToString("HH:mm")}";
			}
		}

		public string CallInfo
		{
			get
			{
				if (!HasToCall)
				{
					return string.Empty;
				}
				// The format string receives the phone number, the lead time and the note, in that
				// order; a MinutesBeforeVisit of 90 becomes "1:30".
				return string.Format(Strings.Job.CallInfo,
					JobAddress.CallInfo.PhoneNumber,
					TimeSpan.FromMinutes(JobAddress.CallInfo.MinutesBeforeVisit).ToString(@"h\:mm"),
					JobAddress?.CallInfo.Note);
			}
		}

		/// <summary>
		/// Puts each material on its own line.
		/// </summary>
		public string AdditionalTools => HasAdditionalTools ? string.Join("\n", JobAddress.Materials) : string.Empty;

		/// <summary>
		/// Falls back to "---" when the job address, its address or its unit is missing.
		/// </summary>
		public string BluetoothAddress => JobAddress?.Address?.Unit?.BluetoothAddress.ToUpper() ?? "---";

		public string Address { get; set; }

		private void SwitchShowDetails()
		{
			ShowDetails = !ShowDetails;
		}
	}
}
