/*
 * CoolStorage entity for the T_Modules table, keyed by a Guid; the abstract properties map to
 * columns and are implemented by the library at run time, and Portlets gives the module's
 * PortletObject rows.
 */
using System;
using Activa.CoolStorage;
using CaldeRia.Core;
using System.ComponentModel;

namespace CaldeRia.Core.ObjectEntity
{
    [MapTo("T_Modules")]
    public abstract class ModuleObject:CSObject<ModuleObject,Guid>
    {
        public abstract Guid ModuleID
        {
            get;
            set;
        }

        /// <summary>
        /// The Module name.
        /// </summary>
        public abstract string ModuleName
        {
            get;
            set;
        }

        /// <summary>
        /// Module's Description
        /// </summary>
        public abstract string ModuleDescription
        {
            get;
            set;
        }

        /// <summary>
        /// the Module's author
        /// </summary>
        public abstract string Author
        {
            get;
            set;
        }

        /// <summary>
        /// the module's version.
        /// </summary>
        public abstract string Version
        {
            get;
            set;
        }

        public abstract string InstallDirectory
        {
            get;
            set;
        }

        /// <summary>
        /// Joined on ModuleID in both tables and lazy, so the portlets are read on first access;
        /// there is no setter, so the list is worked through its items rather than replaced.
        /// </summary>
        [OneToMany(LocalKey = "ModuleID", ForeignKey = "ModuleID"),Lazy]
        public abstract CSList<PortletObject> Portlets
        {
            get;
        }
    }
}
