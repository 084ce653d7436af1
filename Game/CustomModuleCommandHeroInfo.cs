/// <summary>
/// Custom command operations of the hero info module (HeroInfoModule.HeroInfoCmd).
/// </summary>
public enum CustomModuleCommandHeroInfo
{
    /// <summary>
    /// Prepares the pooled hero list items before the first battle or the function menu.
    /// </summary>
    OpenInBattle = HeroInfoModule.HeroInfoCmd.PrepareHeroInfoItem,
}
