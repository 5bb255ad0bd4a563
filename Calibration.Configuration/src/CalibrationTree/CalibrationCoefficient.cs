namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Globalization;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.Text;

	using Base;

	/// <summary>
	/// Калибровочный коэффициент
	/// </summary>
	[Serializable]
	[DataContract]
	public class CalibrationCoefficient : Parameter
	{
		/// <summary>
		/// Имя калибровочного коэффициента
		/// </summary>
		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }

		/// <summary>
		/// Минимальное эталонное значение 
		/// </summary>
		[DataMember(Name = "minValue", IsRequired = true)]
		public object MinValue { get; set; }

		/// <summary>
		/// Максимальное эталонное значение
		/// </summary>
		[DataMember(Name = "maxValue", IsRequired = true)]
		public object MaxValue { get; set; }

		/// <summary>
		/// Погрешность
		/// </summary>
		[DataMember(Name = "error", IsRequired = true)]
		public object Error { get; set; }

		/// <summary>
		/// Правило доступа. Описывает права для конкретного клканала.
		/// </summary>
		[DataMember(Name = "accessRule", IsRequired = true)]
		public IAccessRule AccessRule { get; set; }

		/// <summary>
		/// Эталонное значение, задаваемое при калибровке. Не является спецификацией. Используется при записи эталонных сигналов.
		/// </summary>
		public double XValue { get; set; }

		/// <summary>
		/// Измеренное значение, задаваемое при калибровке. Не является спецификацией. Используется при снятии сигналов.
		/// </summary>
		public double YValue { get; set; }

		/// <summary>
		/// Определяет был ли установлен коэффициент (true/false)
		/// </summary>
		public bool WasSet { get; set; }

		/// <summary>
		/// Минимальная допустимая граница
		/// </summary>
		internal double MinLimitValue
		{
			// Error is either an absolute amount ("0.5") or a percentage of MinValue ("2%" or "2
			// %"). Example: MinValue 10, Error "2%" gives 10 - 10*2/100 = 9.8.
			get
			{
				// Commas become dots so "0,5" and "0.5" both parse with the invariant culture.
				if (!Error.ToString().Contains('%'))
				{
					return double.Parse(MinValue.ToString().Replace(',', '.'), CultureInfo.InvariantCulture) -
						double.Parse(Error.ToString().Replace(',', '.'), CultureInfo.InvariantCulture);
				}

				// With a space, only the part before the first space is parsed as the percent
				// number.
				if (Error.ToString().Split(' ').Length > 1)
				{
					return double.Parse(MinValue.ToString().Replace(',', '.'), CultureInfo.InvariantCulture) -
						Math.Abs(double.Parse(MinValue.ToString().Replace(',', '.'), CultureInfo.InvariantCulture)) *
						double.Parse(Error.ToString().Split(' ')[0].Replace(',', '.'), CultureInfo.InvariantCulture) / 100;
				}

				// Without a space, the last character is dropped as the percent sign before
				// parsing.
				var buildrer = new StringBuilder(Error.ToString());
				buildrer.Remove(buildrer.Length - 1, 1);

				return double.Parse(MinValue.ToString().Replace(',', '.'), CultureInfo.InvariantCulture) -
					Math.Abs(double.Parse(MinValue.ToString().Replace(',', '.'), CultureInfo.InvariantCulture)) *
					double.Parse(buildrer.ToString().Replace(',', '.'), CultureInfo.InvariantCulture) / 100;
			}
		}

		/// <summary>
		/// Максимальная допустимая граница
		/// </summary>
		internal double MaxLimitValue
		{
			// Mirror of MinLimitValue, widening upward from MaxValue. Example: MaxValue 20, Error
			// "0,5" gives 20.5.
			get
			{
				if (!Error.ToString().Contains('%'))
				{
					return double.Parse(MaxValue.ToString().Replace(',', '.'), CultureInfo.InvariantCulture) +
						double.Parse(Error.ToString().Replace(',', '.'), CultureInfo.InvariantCulture);
				}

				if (Error.ToString().Split(' ').Length > 1)
				{
					return double.Parse(MaxValue.ToString().Replace(',', '.'), CultureInfo.InvariantCulture) +
						Math.Abs(double.Parse(MaxValue.ToString().Replace(',', '.'), CultureInfo.InvariantCulture))*
						double.Parse(Error.ToString().Split(' ')[0].Replace(',', '.'), CultureInfo.InvariantCulture) / 100;
				}

				var buildrer = new StringBuilder(Error.ToString());
				buildrer.Remove(buildrer.Length - 1, 1);

				return double.Parse(MaxValue.ToString().Replace(',', '.'), CultureInfo.InvariantCulture) +
					Math.Abs(double.Parse(MaxValue.ToString().Replace(',', '.'), CultureInfo.InvariantCulture)) *
					double.Parse(buildrer.ToString().Replace(',', '.'), CultureInfo.InvariantCulture) / 100;
			}
		}

		/// <summary>
		/// В пределах минимальной границы
		/// </summary>
		private bool IsInMinLimit
		{
			// Strict comparison: a value exactly on the limit counts as outside.
			get { return MinLimitValue < double.Parse(Value.ToString().Replace(',', '.'), CultureInfo.InvariantCulture); }
		}

		/// <summary>
		/// в пределах максимальной границы
		/// </summary>
		private bool IsInMaxLimit
		{
			get { return MaxLimitValue > double.Parse(Value.ToString().Replace(',', '.'), CultureInfo.InvariantCulture); }
		}

		/// <summary>
		/// Минимальная ошибка
		/// </summary>
		private double LowLimitError
		{
			get
			{
				// Relative deviation from MinValue. Example: Value 9.5, MinValue 10 gives 0.05; a
				// MinValue of 0 yields infinity or NaN.
				return Math.Abs((double.Parse(Value.ToString().Replace(',', '.'), CultureInfo.InvariantCulture) -
					double.Parse(MinValue.ToString().Replace(',', '.'), CultureInfo.InvariantCulture)) /
					double.Parse(MinValue.ToString().Replace(',', '.'), CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Максимальная ошибка
		/// </summary>
		private double MaxLimitError
		{
			get
			{
				return Math.Abs((double.Parse(Value.ToString().Replace(',', '.'), CultureInfo.InvariantCulture) -
					double.Parse(MaxValue.ToString().Replace(',', '.'), CultureInfo.InvariantCulture)) /
					double.Parse(MaxValue.ToString().Replace(',', '.'), CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Ошибка
		/// </summary>
		public bool IsError
		{
			// True when the value falls at or beyond either widened limit.
			get { return !IsInMinLimit || !IsInMaxLimit; }
		}

		/// <summary>
		/// Рассчитанная ошибка
		/// </summary>
		public double CalculatedError
		{
			get
			{
				// When the value is above the low limit, it reports the deviation from MaxValue;
				// otherwise the deviation from MinValue.
				return IsInMinLimit ? MaxLimitError : LowLimitError;
			}
		}
	}
}
