using Caltalix.Ucprobe.Common.Settings;

namespace Caltalix.Ucprobe.Communication.Common
{
	/// <summary>
	/// This class contains information about what the comm lib is capable of.
	/// </summary>
	public sealed class CommCapabilities
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CommCapabilities"/> class.
		/// </summary>
		/// <param name="type">The type of the interface to be initialized by settings type.</param>
		public CommCapabilities(SettingsType type)
		{
			// Every interface type starts from the same defaults, whatever type is passed.
			InterfaceType = type;
			InitProperties_JLink();
		}

		/// <summary>
		/// Gets or sets the type of the interface.
		/// </summary>
		/// <value>The type of the interface.</value>
		public SettingsType InterfaceType { get; set; }

		/// <summary>
		/// Gets or sets the amount of symbols per request.
		/// </summary>
		/// <value>The symbols per request.</value>
		public int SymbolsPerRequest { get; set; }

		/// <summary>
		/// Sets SymbolsPerRequest to 0 for all interface types.
		/// </summary>
		private void InitProperties_JLink()
		{
			SymbolsPerRequest = 0;
		}
	}
}
