/*
 * Gives typed access to the bitmaps embedded in the assembly; the ResourceManager is created on
 * first use and then shared by both image getters.
 */
using System.Drawing;
using System.Resources;

namespace TranslateDBF.Properties
{
    /// <summary>Строго типизированный доступ к ресурсам Resources.resx</summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("TranslateDBF.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static Bitmap EditTableHS
        {
            // A name absent from the resources gives null; an object stored under this name that
            // is not a Bitmap makes the cast throw.
            get { return (Bitmap)ResourceManager.GetObject("EditTableHS"); }
        }

        internal static Bitmap Help
        {
            get { return (Bitmap)ResourceManager.GetObject("Help"); }
        }
    }
}
