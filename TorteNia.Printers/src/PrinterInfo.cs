/*
 * Holds the state of one printer as a mix of plain public fields and properties that raise
 * PropertyChanged. Only the properties with private backing fields notify listeners, so writing a
 * public field changes data without any event. Bindings that rely on change notification must
 * therefore go through the properties. Each setter raises the event even when the new value equals
 * the old one.
 */
using System;
using System.ComponentModel;
using TorteNia.Printers.Definitions;

namespace TorteNia.Printers
{
	public class PrinterInfo : INotifyPropertyChanged
	{
		public bool CutMode2x6Supported = false;
		public bool finishTypeSupprtedByVersion = false;
		public int Handle;
		public int Type;
		public UInt32 RawStatus;
		public uint Tossed;
		public int BaseStatus;
		public UInt32 TowerStatus;
		public PrinterTypes PrinterType;
		public string MediaLotNo;
		public string SensorInfo;
		public int CounterL;
		public int CounterA;
		public int CounterB;
		public int CounterM;
		public int AppCounterL;
		public int RealLifeCounter;
		public DateTime Time;
		public int StuckJob;
		public int ordernum;
		public int lineitemproduct;
		public int UnitID;
		public bool Standalone;
		public int MediaSize;
		public int Multiprint;
		public int Multiprintcount;
		public int Position;
		public int overcoat;

		private string _Name;
		/// <summary>
		/// The string passed to PropChanged must match the property name exactly, or bound
		/// listeners will not pick up the change.
		/// </summary>
		public string Name
		{
			get { return _Name; }
			set { _Name = value; PropChanged("Name"); }
		}

		private int _RemainingMedia;
		public int RemainingMedia
		{
			get { return _RemainingMedia; }
			set { _RemainingMedia = value; PropChanged("RemainingMedia"); }
		}

		private PrinterStatus _Status;
		/// <summary>
		/// Setting Status does not touch LastPrinterStatusChange, so callers must update that
		/// property themselves.
		/// </summary>
		public PrinterStatus Status
		{
			get { return _Status; }
			set { _Status = value; PropChanged("Status"); }
		}

		private string _SerialNumber;
		public string SerialNumber
		{
			get { return _SerialNumber; }
			set { _SerialNumber = value; PropChanged("SerialNumber"); }
		}

		private int _PaperType;
		public int PaperType
		{
			get { return _PaperType; }
			set { _PaperType = value; PropChanged("PaperType"); }
		}

		private int _LifeCounter;
		public int LifeCounter
		{
			get { return _LifeCounter; }
			set { _LifeCounter = value; PropChanged("LifeCounter"); }
		}

		private string _FirmwareVer;
		public string FirmwareVer
		{
			get { return _FirmwareVer; }
			set { _FirmwareVer = value; PropChanged("FirmwareVer"); }
		}

		private string _ColorDataVer;
		public string ColorDataVer
		{
			get { return _ColorDataVer; }
			set { _ColorDataVer = value; PropChanged("ColorDataVer"); }
		}

		private DateTime _LastPrinterStatusChange;
		public DateTime LastPrinterStatusChange
		{
			get { return _LastPrinterStatusChange; }
			set { _LastPrinterStatusChange = value; PropChanged("LastPrinterStatusChange"); }
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Copies the event to a local first, so an unsubscribe between the null check and the call
		/// cannot cause a null invocation. With no listeners attached, it does nothing.
		/// </summary>
		private void PropChanged(string name)
		{
			PropertyChangedEventHandler p = PropertyChanged;
			if (p != null)
				p(this, new PropertyChangedEventArgs(name));
		}
	}
}
