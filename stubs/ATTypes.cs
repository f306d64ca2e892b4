// Stand-ins for types of the server framework: the template integration types, the user include
// flags and the licence features.

namespace CALBEREL.Atlas.Template
{
    public enum ATTemplateIntegrationTypes
    {
        SIP
    }
}

namespace CALBEREL.Atlas.User
{
    [System.Flags]
    public enum ATUserIncludeFlag
    {
    }
}

namespace CALBEREL.Atlas.License
{
    public enum ATFeature
    {
    }
}
