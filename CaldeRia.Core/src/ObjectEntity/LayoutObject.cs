#region Using directives

using System;
using Activa.CoolStorage;
#endregion

namespace CaldeRia.Core.ObjectEntity
{

	/// <summary>
	/// Abstract because the storage library generates the concrete subclass, so instances come from
	/// its factory methods and not from new.
	/// </summary>
	[MapTo("T_Layouts")]
	public abstract class LayoutObject : CSObject<LayoutObject,Guid>	{
		#region Constructor (s)

		/// <summary>
		/// Initializes a new instance of the "LayoutObject" class.
		/// </summary>
		protected  LayoutObject () : base () { }

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the "LayoutID" column value.
		/// </summary>
		/// <value>The LayoutID column valued.</value>
		public abstract  Guid LayoutID
		{
			get;
			set;
		}

        /// <summary>
        /// Properties map to columns by name, so renaming one changes the column it reads.
        /// </summary>
        public abstract string LayoutName
        {
            get;
            set;
        }

        public abstract string FriendlyLayoutName
        {
            get;
            set;
        }

        public abstract string ImageFile
        {
            get;
            set;
        }

        public abstract string LayouTemplate
        {
            get;
            set;
        }

		#endregion
	}
}
