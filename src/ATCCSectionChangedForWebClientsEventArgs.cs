/*
 * Carries the sections changed for all users, starting at None, plus a per-user map from guid to
 * sections, created empty and get-only so callers fill it in place.
 */
using CALBEREL.Atlas.Settings;
using System;
using System.Collections.Generic;

namespace CALBEREL.Atlas.ClientConfig
{
    public class ATCCSectionChangedForWebClientsEventArgs : EventArgs
    {
        public ATCCSectionChangedForWebClientsEventArgs()
         {
             ChangedSectionsForAllUsers = CCServerSectionType.None;
             AffectedUsers = new Dictionary<ATGuid, CCServerSectionType>();
         }

         public CCServerSectionType ChangedSectionsForAllUsers { get; set; }
         public Dictionary<ATGuid, CCServerSectionType> AffectedUsers { get; }
     }
}
