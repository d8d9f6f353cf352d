/*
 * Value record holding ChartData. Overriding NewInstance makes the inherited Clone return a
 * ChartPropertyValueRecord instead of the generic base type.
 */
using CYVIVEX.Abstract.Content;
using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V252;
using CYVIVEX.Service.DTO.V262;

namespace CYVIVEX.Service.DTO.V260
{
	[DataContract]
	public class ChartPropertyValueRecord : TypePropertyValueRecord<ChartData>
	{
		protected override TypePropertyValueRecord<ChartData> NewInstance()
		{
			return new ChartPropertyValueRecord();
		}
	}
}
