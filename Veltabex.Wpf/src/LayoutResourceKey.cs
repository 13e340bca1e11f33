/*
 * A ResourceKey whose Assembly property always returns the assembly that defines this key type.
 */
using System.Reflection;
using System.Windows;

namespace Veltabex.Wpf
  {
  internal class LayoutResourceKey : ResourceKey
    {
    public override Assembly Assembly
      {
      get
        {
        return typeof( LayoutResourceKey ).Assembly;
        }
      }
    }
  }
