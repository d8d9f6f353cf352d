/*
 * Collectable classification that stores OCR text per content, lists all known texts, and maps a
 * text to the Guids of the instances carrying it.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IObjectWithOCRTextClassification : ICollectableClassification, IClassification
    {
        bool TryGetOCRText(IContent content, out string ocrText);
        bool TrySetOCRText(IContent content, string ocrText);
        IEnumerable<string> GetAllOCRTexts();
        ISet<Guid> GetInstancesWithOCRText(string ocrText);
    }
}
