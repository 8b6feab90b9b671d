/// <summary>
/// UIAtlas subtype that adds nothing of its own.
/// </summary>
public class UIAtlasGroup : UIAtlas
{
}
