/*
 * Keeps the program's saved settings in one shared instance that is wrapped to be thread-safe. The
 * interface language is application-scoped and can only be read here. The save folder, the
 * structure kind and the three grid counts are user-scoped and can be written back.
 */
using System.Configuration;

namespace Excel2FLD.Properties
{
	/// <summary>
	/// アプリケーション設定：UI_LANGはアプリケーション全体、それ以外はユーザーごとに保存
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// Synchronized wraps the instance so that reads and writes through Default are serialized,
		/// and every caller shares this one object.
		/// </summary>
		private static Settings defaultInstance = (Settings)Synchronized(new Settings());

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		//画面の言語、"English"なら英語、それ以外は日本語
		[ApplicationScopedSetting]
		[DefaultSettingValue("Japanese")]
		public string UI_LANG
		{
			// There is no setter because an application-scoped value cannot be saved per user at
			// run time.
			get { return (string)this["UI_LANG"]; }
		}

		//保存先フォルダ
		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string Save_Dir
		{
			get { return (string)this["Save_Dir"]; }
			set { this["Save_Dir"] = value; }
		}

		//構造の種類（1:散布点、2:2D格子、3:3D格子）
		[UserScopedSetting]
		[DefaultSettingValue("1")]
		public int ndim
		{
			get { return (int)this["ndim"]; }
			set { this["ndim"] = value; }
		}

		//I、J、K方向の格子数
		[UserScopedSetting]
		[DefaultSettingValue("2")]
		public int dim1
		{
			get { return (int)this["dim1"]; }
			set { this["dim1"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("2")]
		public int dim2
		{
			get { return (int)this["dim2"]; }
			set { this["dim2"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("2")]
		public int dim3
		{
			get { return (int)this["dim3"]; }
			set { this["dim3"] = value; }
		}
	}
}
