/*
 * One rating level that can be selected in a list; ImageResource turns its Resource name into an
 * embedded image.
 */
using MobileFramework.Forms.Utility.ListView;

namespace Module.Valutazione.Data
{
    public class EvaluetionItem : CustomSelectableListItem
    {
        public int Id { set; get; }
        public int Value { set; get; }
        public string Codice { set; get; }
        public string Stato { set; get; }
        public string Resource { set; get; }

        /// <summary>
        /// Builds a new source on each read. A Resource of "happy" gives the resource name
        /// Module.Resources.Images.happy.png.
        /// </summary>
        public Xamarin.Forms.ImageSource ImageResource
        {
            get => Xamarin.Forms.ImageSource.FromResource(string.Concat(
                "Module.Resources.Images.",
                this.Resource,
                ".png"));
        }
    }
}
