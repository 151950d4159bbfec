// Stand-in for the maker's pririto.plugins.ContactsPlugin: no contacts picker opens; each request is kept.
using System.Collections.Generic;

namespace pririto.plugins
{
	public static class ContactsPlugin
	{
		public const string INVITER_SMS_SENT_EVENT = "Inviter SMS Sent";
		public const string INVITER_EMAIL_SENT_EVENT = "Inviter Email Sent";
		public const string INVITER_RECEIVE_REWARD_EVENT = "Inviter Receive Reward";

		public class Selection
		{
			public bool multiple;
			public string title;
			public string smsText;
			public string emailSubject;
			public string emailBody;
		}

		public static readonly List<Selection> Requests = new List<Selection>();

		public static void SelectContacts(bool multiple, int minimum, int maximum, string title, string subtitle, string smsText, string emailSubject, string emailBody)
		{
			Requests.Add(new Selection { multiple = multiple, title = title, smsText = smsText, emailSubject = emailSubject, emailBody = emailBody });
		}
	}
}
