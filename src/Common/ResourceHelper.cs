/*
 * Formats a string looked up by name in type T's resources with the given arguments.
 */
using System.Resources;

namespace Zenlelio.WELVIREL.PiWeb.Common.Localization;

public static class ResourceHelper
{
	public static string Format<T>( string name, params object[] args ) => string.Format( new ResourceManager( typeof( T ) ).GetString( name ), args );
}
