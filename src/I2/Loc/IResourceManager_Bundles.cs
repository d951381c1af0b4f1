/*
 * Declares one method that loads a Unity object of a requested type by path.
 */
using UnityEngine;
using System;

namespace I2.Loc
{
	public interface IResourceManager_Bundles
	{
		UnityEngine.Object LoadFromBundle( string path, Type assetType );
	}
}
