/*
 * Routing effect resolved by the id "Example.UnderlineEffect", the name a platform effect must be
 * registered under.
 */
using Xamarin.Forms;

namespace MobileFramework.Forms.Renderer
{

    public class UnderlineEffect : RoutingEffect
    {
        public const string EffectNamespace = "Example";

        public UnderlineEffect() : base($"{EffectNamespace}.{nameof(UnderlineEffect)}")
        { }

    }

}
