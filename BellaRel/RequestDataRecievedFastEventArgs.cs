using System;
using System.Collections;

namespace BellaRel
{
	/// <summary>
	/// One batch from HeadsetData. Poor signal is -1 until a level has been read, and 200 while
	/// scanning. eSense is null while scanning. Status is scanning, notscanning, calibrating,
	/// weakSignal, or empty before the first full window.
	/// </summary>
	public class RequestDataRecievedFastEventArgs : EventArgs
	{
		private ArrayList m_PackatArrList;
		private double[] m_amplitudes;
		private SenseData m_eSenseData;
		private int m_poorSignal;
		private string m_Status;

		public RequestDataRecievedFastEventArgs(
			ArrayList PackatArrList,
			double[] Amplitudes,
			SenseData eSenseData,
			int poorSignal,
			String status)
		{
			m_PackatArrList = PackatArrList;
            m_amplitudes = Amplitudes; 
			m_eSenseData = eSenseData;
			m_poorSignal = poorSignal;
			m_Status = status;
		}

		public string Status
		{
			get { return this.m_Status; }
			set { this.m_Status = value; }
		}

        public SenseData ESenseData
		{
			get { return this.m_eSenseData; }
			set { this.m_eSenseData = value; }
		}

		public ArrayList MyPackatArrList
		{
			get { return this.m_PackatArrList; }
			set { this.m_PackatArrList = value; }
		}

        public double[] MyAmplitudes
		{
			get { return this.m_amplitudes; }
			set { this.m_amplitudes = value; }
		}

		public int MyPoorSignal
		{
			get { return this.m_poorSignal; }
			set { this.m_poorSignal = value; }
		}

	}
}
