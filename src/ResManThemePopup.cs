/*
 * Marker attribute that carries no settings; its constructor stores nothing.
 */
using UnityEngine;

namespace ResourceMan
{
	public class ResManThemePopup : PropertyAttribute
	{

		public ResManThemePopup()
		{

		}
	}
}
