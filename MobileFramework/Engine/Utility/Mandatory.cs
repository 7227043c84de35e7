/*
 * An empty class with only a parameterless constructor.
 */
using System.Linq.Expressions;
using MobileFramework.Engine.Utility;
using Xamarin.Forms;

namespace MobileFramework.Engine.Utility
{
    public class Mandatory
    {
        public Mandatory()
        {
        }
    }
}
