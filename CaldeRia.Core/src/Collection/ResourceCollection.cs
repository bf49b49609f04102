#region

using System.Collections.Generic;

using CaldeRia.Core.Authentication;

#endregion

namespace CaldeRia.Core.Collection {
	/// <summary>
	/// Represents a dictionary of all resources in the management and permissions on these resources to the roles.
	/// &lt;para&gt;资源对角色权限的所有数据的字典记录类型。&lt;/para&gt;
	/// </summary>
	public class ResourceCollection {
		/// <summary>
		/// Keyed by resource id with the default comparer, so ids match ordinally and
		/// case-sensitively.
		/// </summary>
		private Dictionary<string,RoleResourceCollection> dict;

		/// <summary>
		/// Initializes a new instance of the &lt;see cref="ResourceCollection"/&gt; class.
		/// </summary>
		public ResourceCollection() : this(32) {}

		/// <summary>
		/// Initializes a new instance of the &lt;see cref="ResourceCollection"/&gt; class.
		/// </summary>
		/// <param name="capacity">系统中资源的大概数量。</param>
		public ResourceCollection(int capacity) {
			// Capacity only presizes the table and is not a limit. The parameterless constructor
			// uses 32.
			this.dict = new Dictionary<string,RoleResourceCollection>(capacity);
		}
		#region 完成基本的IDictionary<TKey,TValue>接口的功能

		/// <summary>
		/// Determines whether the specified key contains key.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns>
		/// 	<c>true</c> if the specified key contains key; otherwise, <c>false</c>.
		/// </returns>
		public bool ContainsKey( string key ) {
			return this.dict.ContainsKey(key);
		}

		/// <summary>
		/// Gets or sets the &lt;see cref="RoleResourceCollection"/&gt; with the specified resource.
		/// </summary>
		public RoleResourceCollection this[ string key ] {
			// The getter throws KeyNotFoundException for an unknown id, so check ContainsKey
			// first. The setter adds or replaces.
			get { return this.dict[key]; }
			set { this.dict[key] = value; }
		}

		/// <summary>
		/// Removes the specified key.
		/// </summary>
		/// <param name="key">The key.</param>
		public bool Remove(string key) {
			// Returns false instead of throwing when the id is absent.
			return this.dict.Remove(key);
		}
		#endregion
	}
}
