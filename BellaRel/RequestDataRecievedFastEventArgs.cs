/*
 * Bundles what HeadsetData reads from the connector into one event: raw samples, spectrum
 * amplitudes, eSense data, the poor-signal level and a status text. HeadsetAdapter.DataRecieved
 * keeps its previous lists and data when these are null, treats a poor signal of -1 as not yet
 * read, and picks the adapter status from texts such as scanning, notscanning, weakSignal and
 * calibrating.
 */
using System;
using System.Collections;

namespace BellaRel
{
	public class RequestDataRecievedFastEventArgs : EventArgs
	{
		private ArrayList m_RawArrList;
		private double[] m_amplitudes;
		private SenseData m_eSenseData;
		private int m_poorSignal;
		private string m_Status;

		public RequestDataRecievedFastEventArgs(
			ArrayList rawArrList,
			double[] amplitudes,
			SenseData eSenseData,
			int poorSignal,
			String status)
		{
			m_RawArrList = rawArrList;
            m_amplitudes = amplitudes; 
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

		public ArrayList RawArrList
		{
			get { return this.m_RawArrList; }
			set { this.m_RawArrList = value; }
		}

        public double[] Amplitudes
		{
			get { return this.m_amplitudes; }
			set { this.m_amplitudes = value; }
		}

		public int PoorSignal
		{
			get { return this.m_poorSignal; }
			set { this.m_poorSignal = value; }
		}

	}
}
