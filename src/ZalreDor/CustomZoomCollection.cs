/*
 * Loads zoom ranges from the CustomZooms.xml asset when constructed, then overwrites a map's zoom
 * limits with those of each entry whose key starts the map's key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.IO;
using ZalreDor.Common;

namespace ZalreDor
{
	internal class CustomZoomCollection : List<CustomZoom>
	{
		public CustomZoomCollection(Context context)
		{
			// Any failure, such as a missing asset or attribute or a bad number, is swallowed, so
			// the list keeps the entries added before it and may be empty.
			try
			{
				using (Stream stream = context.Assets.Open("CustomZooms.xml"))
				{
					XmlDocument xml = new XmlDocument();
					xml.Load(stream);

					XmlNodeList xmlNodeList = xml.GetElementsByTagName("CustomZoom");
					foreach (XmlNode xmlNode in xmlNodeList)
					{
						string key = xmlNode.Attributes["Key"].Value;
						// Invariant culture parses "1.5" the same whatever the device locale.
						double zoomMin = Convert.ToDouble(xmlNode.Attributes["ZoomMin"].Value, System.Globalization.CultureInfo.InvariantCulture);
						double zoomMax = Convert.ToDouble(xmlNode.Attributes["ZoomMax"].Value, System.Globalization.CultureInfo.InvariantCulture);

						Add(new CustomZoom(key, zoomMin, zoomMax));
					}
				}
			}
			catch
			{
			}
		}

		public void ApplyCustomZoom(Map map)
		{
			string mapKey = map.Key.Replace("P-FREEE", "P-");

			// Every match is applied in list order, so the last match wins; with none the map
			// keeps its zooms.
			foreach (var item in this)
			{
				if (mapKey.StartsWith(item.Key))
				{
					map.ZoomMin = item.ZoomMin;
					map.ZoomMax = item.ZoomMax;
				}
			}
		}
	}

	internal class CustomZoom
	{
		public string Key;
		public double ZoomMin;
		public double ZoomMax;

		public CustomZoom(string key, double zoomMin, double zoomMax)
		{
			Key = key;
			ZoomMin = zoomMin;
			ZoomMax = zoomMax;
		}
	}
}
