/// <summary>
/// Unity layer numbers for game objects, assigned in sequence from 8 because layers 0 to 7 are
/// Unity's built-in ones.
/// </summary>
public class LayerConfig
{

	public const int customLayerStart = 8;
	public const int CharacterLayer = LayerConfig.customLayerStart+0;
	public const int SkillLayer = LayerConfig.customLayerStart+1;
	public const int TerrainLayer = LayerConfig.customLayerStart+2;
	public const int UICharacter = LayerConfig.customLayerStart + 3;
	public const int UI = LayerConfig.customLayerStart + 4;
	public const int Guide=LayerConfig.customLayerStart + 5;
	public const int OpeningUI=LayerConfig.customLayerStart + 6;
	/// <summary>
	/// Resolves to 15, within Unity's limit of 31.
	/// </summary>
	public const int ManualSkillLayer = LayerConfig.customLayerStart + 7;
	
}
