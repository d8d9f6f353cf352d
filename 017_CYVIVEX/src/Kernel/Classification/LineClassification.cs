/*
 * Defines line geography content as a GeographyClassification that keeps every line getter and
 * preload name, overriding only the classification GUID.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Service.DTO.V252;

namespace CYVIVEX.Kernel.Classification
{
	public class LineClassification : GeographyClassification, ILineClassification
	{
		private static readonly Guid GUID = new Guid("5741F190-AF37-4C17-9EBE-0103BBF21635");
		public override Guid ClassificationUID { get { return GUID; } }

		public LineClassification(string sessionId)
			: base(sessionId)
		{
		}
	}
}
