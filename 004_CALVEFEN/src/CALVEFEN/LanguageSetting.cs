/*
 * Stores one Unity SystemLanguage as the main language; Id returns its enum name, and Default
 * builds a new instance from the current device language.
 */
using UnityEngine;


namespace CALVEFEN
{
	/*游戏语言设置
		*当前设置只支持主语言设置
	*/
	public class LanguageSetting
	{
		public LanguageSetting()
		{
		}


		public SystemLanguage MainLanguage{get;set;}


	
		public string Id()
		{
			return MainLanguage.ToString();
		}

		public static LanguageSetting Default
		{

			get
			{
				return new LanguageSetting()
				{
					MainLanguage = Application.systemLanguage,
				};
			}
		}

		

	}
	
}
