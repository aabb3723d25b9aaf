/*
 * Supplies fixed phone settings to Sipek through IConfiguratorInterface. It holds one account
 * passed at construction, and a default account index of 0 points at it. Forwarding and
 * do-not-disturb flags are plain properties, and the SIP port is 5060 unless changed.
 */
using System.Collections.Generic;
using Sipek.Common;

namespace PhoneBar.Model
{
	public class Phone : IConfiguratorInterface
	{
		private List<IAccount> _acclist = new List<IAccount>();

		public Phone(Account a)
		{
			_acclist.Add(a);
		}

		public bool AAFlag { get; set; }

		public List<IAccount> Accounts
		{
			get { return _acclist; }
		}

		public bool CFBFlag { get; set; }

		public string CFBNumber { get; set; }

		public bool CFNRFlag { get; set; }

		public string CFNRNumber { get; set; }

		public bool CFUFlag { get; set; }

		public string CFUNumber { get; set; }

		public List<string> CodecList
		{
			// Each read builds a new list with the same three codecs, so changes to a returned
			// list do not persist.
			get { return new List<string>() { "PCMU/8000", "PCMA/8000", "GSM/8000" }; }
			set { }
		}

		public bool DNDFlag { get; set; }

		public int DefaultAccountIndex
		{
			get { return 0; }
		}

		public bool IsNull
		{
			get { return false; }
		}

		public bool PublishEnabled
		{
			get { return false; }
			set
			{
				App.Logger.Warn("PublishEnabled");
				throw new System.NotImplementedException();
			}

		}

		private int _sipPort = 5060;

		public int SIPPort
		{
			get { return _sipPort; }
			set { _sipPort = value; }
		}

		public void Save()
		{
			App.Logger.Info("Save Phone");
		}
	}
}
