using System;
using UnityEngine;

namespace Sick
{
	/// <summary>
	/// 時間（クラス）
	/// </summary>
	public static class TimeClass
	{
		//タイム情報
		public struct TimeInfo
		{
			public int year;
			public int month;
			public int day;
			public int hour;
			public int minute;
			public int second;
			public bool is_leap_year; //うるう年かどうか
		}

		/// <summary>
		/// 今を取得
		/// </summary>
		/// <returns>The now.</returns>
		public static System.DateTime getNow()
		{
			// Local time, so a change to the device clock or time zone changes every result built
			// from it.
			return DateTime.Now;
		}

		/// <summary>
		/// DateTime情報を分解したinfo（構造体）に変換する
		/// </summary>
		/// <returns>The time info.</returns>
		/// <param name="datetime">Datetime.</param>
		public static TimeInfo convertTimeInfo(System.DateTime datetime)
		{
			return new TimeInfo()
			{
				year = datetime.Year,
				month = datetime.Month,
				day = datetime.Day,
				hour = datetime.Hour,
				minute = datetime.Minute,
				second = datetime.Second,
				is_leap_year = DateTime.IsLeapYear(datetime.Year)
			};
		}

		/// <summary>
		/// Timeinfoからdatetimeへ
		/// </summary>
		/// <returns>The date time from time info.</returns>
		/// <param name="info">Info.</param>
		public static System.DateTime convertDateTimeFromTimeInfo(TimeInfo info)
		{
			// Throws if any field is out of range, for example day 30 in February.
			return new System.DateTime(info.year, info.month, info.day, info.hour, info.minute, info.second);
		}

		/// <summary>
		/// 指定したＤａｔｅｔｉｍｅから、どれくらい時間がたっているかを返す
		/// </summary>
		/// <returns>The passed seconds.</returns>
		/// <param name="past">Past.</param>
		public static int getPassedSeconds(System.DateTime past)
		{
			var furure = System.DateTime.Now;
			// Negative when past lies ahead of now; for example a past 90.4 s ahead gives -90.
			return (int)Math.Round((furure - past).TotalSeconds);
		}

		/// <summary>
		/// 二つの日付の差分を取得
		/// </summary>
		/// <param name="future">現在時刻（未来）.</param>
		/// <param name="past">保存時刻（過去）.</param>
		/// <returns>The passed seconds.</returns>
		public static int getPassedSeconds(System.DateTime future, System.DateTime past)
		{
			// Rounded to the nearest second; a span over about 68 years overflows int.
			return (int)Math.Round((future - past).TotalSeconds);
		}

		/// <summary>
		/// System.Datetime保存
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="datetime">Datetime.</param>
		public static void saveDateTime(string key, System.DateTime datetime)
		{
			// ToBinary keeps the Kind, so a local time reads back as local.
			SaveWrapper.setString(key, datetime.ToBinary().ToString());
		}

		/// <summary>
		/// System.Datetime読み出し
		/// </summary>
		/// <returns>The date time.</returns>
		/// <param name="key">Key.</param>
		public static System.DateTime loadDateTime(string key)
		{
			string time_string = SaveWrapper.getString(key);
			// Only logs; the parse below still runs and throws on a missing or empty value.
			if (string.IsNullOrEmpty(time_string))
			{
				Debug.LogError("null string!");
			}
			return _getDateTimeFromBinary(time_string);
		}


		/// <summary>
		/// 日数を秒に変換
		/// </summary>
		/// <returns>The seconds by days.</returns>
		/// <param name="days">Days.</param>
		public static int getSecondsByDays(int days)
		{
			// Int arithmetic overflows beyond 24855 days, for example 25000 days.
			return days * 24 * 60 * 60;
		}

		/// <summary>
		/// 時間を秒に変換
		/// </summary>
		/// <returns>The seconds by hours.</returns>
		/// <param name="hours">Hours.</param>
		public static int getSecondsByHours(int hours)
		{
			return hours * 60 * 60;
		}

		/// <summary>
		/// 分を秒に変換
		/// </summary>
		/// <returns>The seconds by minutes.</returns>
		/// <param name="minutes">Minutes.</param>
		public static int getSecondsByMinutes(int minutes)
		{
			return minutes * 60;
		}

		/// <summary>
		/// 安全な秒数を取得
		/// </summary>
		/// <returns>The safe sec.</returns>
		/// <param name="original_sec">Original sec.</param>
		public static int getSafeSec(int original_sec)
		{
			//元に置いてある日時から秒数を足して、安全な時間に戻されるかをcheck
			var result_day = System.DateTime.Now.AddSeconds(original_sec);
			// 7 and 23 allow results from 07:00:00 to 22:59:59.
			var safe_day = getSafeDateTime(result_day, 7, 23);

			//渡して秒数から引いて、差分の秒数が渡しておいた秒数よりどれくらい戻されているかを確認
			var delta_sec = getPassedSeconds(safe_day, result_day);
			// For example at 22:30 with 3600 s the result is 23:30, moved to 07:00 the next day;
			// delta is 27000, so 30600 is returned.
			return original_sec + delta_sec;
		}

		/// <summary>
		/// 時間（何時～何時）内に
		/// 戻るようになってるか
		/// </summary>
		public static System.DateTime getSafeDateTime(System.DateTime dt, int from = 7, int to = 23)
		{
			var info = convertTimeInfo(dt);
			// For example 05:20 becomes 07:00:00 the same day.
			if (info.hour < from)
			{
				//指定した時間よりも前だったら指定した時間の0分0秒を設定
				info.hour = from;
				info.minute = 0;
				info.second = 0;
				dt = convertDateTimeFromTimeInfo(info);
			}
			else if (info.hour >= to)
			{
				//指定した時間と同じか、超えていたら次の日の指定した時間の0分0秒を設定
				info.hour = from;
				info.minute = 0;
				info.second = 0;
				// AddDays comes after building the date so the last day of a month rolls into the
				// next month and cannot throw.
				dt = convertDateTimeFromTimeInfo(info).AddDays(1);
			}
			return dt;
		}

		/// <summary>
		/// Convert.ToInt64 throws on null, empty or non-numeric text, so a bad saved value breaks
		/// the load.
		/// </summary>
		private static System.DateTime _getDateTimeFromBinary(string time_string)
		{
			if (string.IsNullOrEmpty(time_string))
			{
				Debug.LogError("null string!");
			}
			return System.DateTime.FromBinary(System.Convert.ToInt64(time_string));
		}
	}
}
