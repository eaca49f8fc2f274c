/*
 * Declares a hook for objects that rebuild against a sprite collection, and bit flags for tile
 * flips and rotation.
 */
using UnityEngine;

namespace tk2dRuntime 
{
	public interface ISpriteCollectionForceBuild { bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection); void ForceBuild(); }
}

[System.Flags]
public enum tk2dTileFlags
{
	None = 0,
	
	// UV-coordinate transforms
	FlipX = 0x1000000,
	FlipY = 0x2000000,
	Rot90 = 0x4000000,
}
