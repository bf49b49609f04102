/*
 * CoolStorage entity for the T_Notes table, keyed by a Guid NoteID, holding a title and content
 * string.
 */
using System;
using Activa.CoolStorage;
using CaldeRia.Core;

namespace CaldeRia.Core.ObjectEntity
{
    [MapTo("T_Notes")]
    public abstract class NoteObject : CSObject<NoteObject,Guid>
    {
        public abstract Guid NoteID
        {
            get;
            set;
        }

        public abstract string NoteTitle
        {
            get;
            set;
        }

        public abstract string NoteContent
        {
            get;
            set;
        }
    }
}
