/*
 * Marker classification for container objects with a fixed, read-only identifier. It declares no
 * properties or accessors, so only membership through the base classification matters.
 */
using System;


using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Interfaces;

using Lib = CYVIVEX.WinX.Library.Interfaces;

using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public class ObjectContainerClassification : BaseClassification, IObjectContainerClassification
    {
        public static readonly Guid GUID = new Guid("8A44BD53-78F2-4D84-9D47-C3BD4C005553");

        public override Guid ClassificationUID
        {
            get { return ObjectContainerClassification.GUID; }
        }
    }
}
