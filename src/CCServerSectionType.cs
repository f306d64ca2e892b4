using System;

namespace CALBEREL.Atlas.ClientConfig
{
    /// <summary>
    /// The sections of the client configuration that the server serves; a change names one or more.
    /// </summary>
    [Flags]
    public enum CCServerSectionType
    {
        None = 0,
        Client = 1,
        Telephony = 2,
        IM = 4,
        Collaboration = 8
    }
}
