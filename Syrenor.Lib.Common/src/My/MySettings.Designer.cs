using Microsoft.VisualBasic;
using System.ComponentModel;
using System.Configuration;

using System.Runtime.CompilerServices;

namespace Syrenor.Lib.Common.My
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.4.0.0")]
	[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
internal sealed class MySettings : global::System.Configuration.ApplicationSettingsBase
	{

		private static MySettings defaultInstance = ((MySettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MySettings())));

		
public static MySettings GetInstance()
{
        return defaultInstance;
}



	}	
}
