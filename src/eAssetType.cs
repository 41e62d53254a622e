/// <summary>
/// Asset kinds, taken together with a name by the asset, cache and load methods.
/// </summary>
public enum eAssetType
{
    Prefab,
    Effect,
    Texture,
    Localization
}
