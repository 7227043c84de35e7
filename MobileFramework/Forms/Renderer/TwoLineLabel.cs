/*
 * Label subclass with no members; only its distinct type sets it apart from Label.
 */
using Xamarin.Forms;

namespace MobileFramework.Forms.Renderer
{

    public class TwoLineLabel : Label
    { }

}
