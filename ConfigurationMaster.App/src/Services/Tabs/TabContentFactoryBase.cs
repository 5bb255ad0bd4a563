/*
 * Tags each tab content factory with one content type so TabService can find it by that type.
 */
using ConfigurationMaster.App.Models.Enum;

namespace ConfigurationMaster.App.Services.Tabs;

internal abstract class TabContentFactoryBase
{
    private readonly TabContentType _tabContentType;

    protected TabContentFactoryBase(TabContentType tabContentType)
    {
        _tabContentType = tabContentType;
    }

    public bool IsTypeSatisfied(TabContentType type)
    {
        // Matches only the single content type given at construction.
        return _tabContentType.Equals(type);
    }
}
