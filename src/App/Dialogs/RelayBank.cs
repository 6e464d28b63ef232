using Configuration;
using System.ComponentModel;
using System.Windows.Forms;

namespace App.Dialogs
{
	/// <summary>
	/// Drives three digital outputs and compares the first three analog inputs against a fixed
	/// limit of 2.5; each Turn method sets all three outputs so no earlier state carries over.
	/// </summary>
	public class RelayBank : CeboDevice
	{
		public void TurnAllOff()
		{
			FirstOutput(false);
			SecondOutput(false);
			ThirdOutput(false);
		}
		public bool NoneBelowLimit()
		{
			// Ports.Read() runs before the reads so the three limit checks below see fresh input
			// values.
			Ports.Read();

			bool logic = true;
			logic &= !FirstBelowLimit();
			logic &= !SecondBelowLimit();
			logic &= !ThirdBelowLimit();
			return logic;
		}
		public void TurnFirstOnly()
		{
			FirstOutput(true);
			SecondOutput(false);
			ThirdOutput(false);
		}
		public bool OnlyFirstBelowLimit()
		{
			Ports.Read();

			bool logic = true;
			logic &= FirstBelowLimit();
			logic &= !SecondBelowLimit();
			logic &= !ThirdBelowLimit();
			return logic;
		}
		public void TurnFirstTwoOn()
		{
			FirstOutput(true);
			SecondOutput(true);
			ThirdOutput(false);
		}
		public bool FirstTwoBelowLimit()
		{
			Ports.Read();

			bool logic = true;
			logic &= FirstBelowLimit();
			logic &= SecondBelowLimit();
			logic &= !ThirdBelowLimit();
			return logic;
		}
		public void TurnAllOn()
		{
			FirstOutput(true);
			SecondOutput(true);
			ThirdOutput(true);
		}
		public bool AllBelowLimit()
		{
			Ports.Read();

			bool logic = true;
			logic &= FirstBelowLimit();
			logic &= SecondBelowLimit();
			logic &= ThirdBelowLimit();
			return logic;
		}
		public bool FirstOutput() => Digital.GetBit(0);
		public void FirstOutput(bool value) => Digital.SetBit(0, value);
		public bool SecondOutput() => Digital.GetBit(1);
		public void SecondOutput(bool value) => Digital.SetBit(1, value);
		public bool ThirdOutput() => Digital.GetBit(2);
		public void ThirdOutput(bool value) => Digital.SetBit(2, value);
		/// <summary>
		/// The check is true when the reading is below 2.5, because the limit is on the left of the
		/// greater-than; a reading of exactly 2.5 counts as not below.
		/// </summary>
		public bool FirstBelowLimit() => ((Limit() > Ports.CurrentSample.GetAt(0).GetValue()));
		public bool SecondBelowLimit() => ((Limit() > Ports.CurrentSample.GetAt(1).GetValue()));
		public bool ThirdBelowLimit() => ((Limit() > Ports.CurrentSample.GetAt(2).GetValue()));
		private double Limit() => 2.5;
		public RelayBank() : this(null)
		{
		}
		/// <summary>
		/// The outputs start closed; the parameterless constructor passes a null container.
		/// </summary>
		public RelayBank(IContainer container) : base(container)
		{
			IsOpen = false;
		}
	}
}
