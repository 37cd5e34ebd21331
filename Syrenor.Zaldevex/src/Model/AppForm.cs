#region Includes

using System.Collections.Generic;
using System.Diagnostics;
#endregion

namespace Syrenor.Zaldevex.Model
{
/// <summary>
/// To track application forms
/// </summary>
public class AppForm
{
		#region Model Properties

		/// <summary>
		/// Hidden from the debugger so only the properties show when an instance is inspected.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string formName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool checkListAllowed;

		/// <summary>Gets or sets Form Name</summary>
		public string FormName
		{
			get { return formName; }
			set { formName = value; }
		}
		/// <summary>Gets or sets Check List Allowed</summary>
		public bool CheckListAllowed
		{
			get { return checkListAllowed; }
			set { checkListAllowed = value; }
		}
		#endregion
	
	/// <summary>
	/// Class constructor, creates a new instance of the <see cref="AppForm"/> class.
	/// </summary>
	public AppForm()
	{
	}
	/// <summary>
	/// Class constructor, creates a new instance of the <see cref="AppForm"/> class.
	/// </summary>
	public AppForm(string formName, bool checkListAllowed)
	{
	FormName = formName;
	CheckListAllowed = checkListAllowed;
	}
	}
}
