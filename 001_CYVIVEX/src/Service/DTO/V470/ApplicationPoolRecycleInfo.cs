/*
 * Data contract extending BroadcastEnvelope; StopExecution does nothing but call StopTimer.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V470
{
	/// <summary>
	///
	/// </summary>
	[DataContract]
	[Serializable]
	public class ApplicationPoolRecycleInfo : BroadcastEnvelope
	{
		public void StopExecution()
		{
			StopTimer();
		}
	}
}
