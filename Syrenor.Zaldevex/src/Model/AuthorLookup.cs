/*
 * Holds one author string as a plain model record, exposed through a property over a private
 * field.
 */
#region Includes

using System.Diagnostics;
#endregion

namespace Syrenor.Zaldevex.Model
{
public class AuthorLookup
{
		#region Model Properties

		/// <summary>
		/// Hidden in the debugger, so inspecting an instance shows only the Author property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string author;

		/// <summary>Gets or sets Author</summary>
		public string Author
		{
			get { return author; }
			set { author = value; }
		}
		#endregion
	}}
