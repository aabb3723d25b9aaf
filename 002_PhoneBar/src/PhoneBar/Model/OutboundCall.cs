/*
 * Internal pairing of a session number with the dialled number.
 */
namespace PhoneBar.Model
{
	class OutboundCall
	{
		public int Session { get; set; }
		public string Number { get; set; }
	}
}
