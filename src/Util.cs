/*
 * Recursively walks a GameObject and every descendant, appending to the caller's list the name of
 * each object that has a null entry among its components.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ResourceMan
{
	class Util
	{
		public static void CalculateMissingMonobehvaiours(GameObject pGameObject, ref List<string> pMissing)
		{
			int missingMonobehaviors = 0;
			Component[] comps = pGameObject.GetComponents<Component>();
			for (int j = 0; j < comps.Length; j++)
			{
				// The name is added once per object, however many null components it has.
				if (comps[j] == null)
					missingMonobehaviors++;
			}

			if (missingMonobehaviors > 0)
				pMissing.Add(pGameObject.name);

			// and now the children...
			Transform t = pGameObject.transform;
			for (int i = 0; i < t.childCount; i++)
			{
				CalculateMissingMonobehvaiours(t.GetChild(i).gameObject, ref pMissing);
			}
		}
	}
}
