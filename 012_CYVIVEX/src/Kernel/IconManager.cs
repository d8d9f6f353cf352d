/*
 * Resolves an object's icon into Image and ImageArray, and throws on a null object. A MetaClass
 * uses its own display data, and any other object uses its own. If that yields no icon, the meta
 * class inheritance chain is walked to its end, and the last ancestor with an icon wins, so a
 * distant ancestor overrides a nearer one. System objects leave both properties null.
 */
using System;
using CYVIVEX.Display;

namespace CYVIVEX.Kernel
{
    public class IconManager
    {
        public System.Drawing.Image Image { get; private set; }
        public byte[] ImageArray { get; private set; }

        public IconManager(BaseClass bc)
        {
            if (bc == null)
                throw new ArgumentNullException("BaseClass must not be null!");

            if (!bc.IsSystemObject)
            {
                DisplayData dd = (bc is MetaClass) ? (bc as MetaClass).DisplayData : bc.DisplayData;
                if (dd?.IconImage() == null)
                {
                    MetaClass mc = (bc is MetaClass) ? bc as MetaClass : bc.MetaClass;
                    while (mc?.Inheritance != null)
                    {
                        mc = mc.Inheritance;
                        if (mc?.DisplayData?.IconImage() != null)
                            dd = mc.DisplayData;
                    }
                }

                Image = dd?.IconImage();
                ImageArray = dd?.IconImageByteArray();
            }
        }
    }
}
