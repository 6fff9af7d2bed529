/*
 * Validation rule that fails null values and values whose formatted text is empty or whitespace. A
 * value of 0 passes.
 */
using System;
using BelroVan.Interfaces;

namespace BelroVan.Logic.Validation
{
	public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
	{
		public string ValidationMessage { get; set; }

		public bool Check(T value)
		{
			if (value == null) return false;

			return !string.IsNullOrWhiteSpace(String.Format("{0}", value));
		}
	}
}
