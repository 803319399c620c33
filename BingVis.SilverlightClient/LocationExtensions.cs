/*
 * Extension methods that copy an ILocation's latitude, longitude and altitude, in that order, into
 * a map-control Location or a LocationBase.
 */
using Microsoft.VirtualEarth.MapControl;
using BingVis.SilverlightClient.Common;

namespace BingVis.SilverlightClient
{
	public static class LocationExtensions
	{
		public static Location ToVirtualEarthLocation( this ILocation iloc )
		{
			return new Location( iloc.Latitude, iloc.Longitude, iloc.Altitude );
		}

		public static LocationBase ToLocationBase( this ILocation iloc )
		{
			return new LocationBase( iloc.Latitude, iloc.Longitude, iloc.Altitude );
		}
	}
}
