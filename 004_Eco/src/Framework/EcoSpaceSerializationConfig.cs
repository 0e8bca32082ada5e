namespace Eco.Framework
{
	/// <summary>
	/// Says which parts of an EcoSpacePart are written by Serialize; each part reads the settings
	/// that concern it.
	/// </summary>
	public class EcoSpaceSerializationConfig
	{
	}
}
