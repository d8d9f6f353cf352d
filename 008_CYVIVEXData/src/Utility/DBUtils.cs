/*
 * Runs a caller's database work inside its own transaction scope, retrying after SQL Server
 * deadlock errors with growing pauses. It also turns .NET values into forms a SQL command can
 * take, mapping null, too-early dates and non-finite doubles to DBNull.
 */
using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Reflection;
using System.Threading;
using System.Transactions;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.Utility
{
	public class DBUtils
	{
		public const int MAX_RETRIES = 10;

		// Sql server deadlock victim error.
		private const int DB_DEAD_LOCK_ERR_NO = 1205;

		private const int SLEEP_DUR_MS = 100;

		/// <summary>
		/// Manage database deadlocks
		/// </summary>
		/// <typeparam name="T">Function return type</typeparam>
		/// <param name="f">Function with database transactions</param>
		/// <param name="connection">Database connection</param>
		/// <returns>Value of type T</returns>
		public static T ManageDeadlocks<T>( Func<T> f, SqlConnection connection )
		{
			T value = default( T );

			// When an ambient transaction already exists, f runs once inside it with no retry.
			bool carryOutTransaction = Transaction.Current == null;

			if (carryOutTransaction)
            {
				int retries = 1;

				bool success = false;
				while (!success)
				{
					using (var scope = new TransactionScope(
						  TransactionScopeOption.Required,
						  TimeSpan.Zero))
					{
						// The connection is enlisted in each new scope so that f's commands join
						// the transaction that Complete commits.
						connection.EnlistTransaction(Transaction.Current);
						try
						{
							value = f();

							scope.Complete();
							success = true;

							break;
						}
						catch (SqlException e) when (
							carryOutTransaction &&
							e.Number == DB_DEAD_LOCK_ERR_NO)
						{
							Transaction.Current?.Rollback(e);

							CYVIVEXKernel.LogDebugOutput(
								MethodBase.GetCurrentMethod(),
								(int)LogIDs.DATABASE,
								$"DB Deadlock, rolling back transaction. " +
								$"Tried {retries}/{MAX_RETRIES} times - " +
								$"{MAX_RETRIES - retries} retries left.",
								null
							);

							// The pause is 100 ms times 2^(retries-1), so 100, 200, 400 ms and so
							// on, up to 25600 ms after the ninth deadlock. The tenth deadlock is
							// logged and rethrown, and other exceptions leave the loop at once.
							if (retries < MAX_RETRIES)
							{
								// Exponential backoff(k = 2).
								Thread.Sleep(
									(int)(SLEEP_DUR_MS * Math.Pow(2, retries - 1))
								);
							}
							else
							{
								CYVIVEXKernel.LogException((int)LogIDs.DATABASE, null, e);
								throw e;
							}
						}
					}

					// Reached only after a handled deadlock, because success exits through break.
					retries++;
				}
			}
			else
            {
				value = f();
			}

			return value;
		}

		public static object EnsureValidDatabaseValue( object val, TimeZoneInfo dbTimeZoneInfo, bool escape = false )
		{
			object result = val;
			if (val == null)
			{
				result = DBNull.Value;
			}
			else if (val is Enum)
			{
				result = (int)val;
			}
			else if (val is BaseClass)
			{
				result = ((BaseClass)val).UID;
			}
			else if (val is DateTime)
			{
				// Dates before SqlDateTime.MinValue become DBNull after the shift from UTC into
				// the database zone.
				DateTime dateTime = ( (DateTime)val ).ToUniversalTime();
				dateTime = TimeZoneFix.ConvertFromUTCToSQLDateTime( dateTime, dbTimeZoneInfo );
				DateTime sqlMinDate = (DateTime)SqlDateTime.MinValue;
				if (dateTime >= sqlMinDate)
                {
					result = dateTime;
                }
				else
                {
					result = DBNull.Value;
				}
			}
			else if (val is double)
			{
				// double.Equals, unlike ==, matches NaN. Types not tested above pass through
				// unchanged.
				if (
					val.Equals(double.NegativeInfinity) ||
					val.Equals(double.PositiveInfinity) ||
					val.Equals(double.NaN)
				)
                {
					result = DBNull.Value;
				}
			}
			else if (val is string && escape)
			{
				result = SqlEscape((string)val);
			}

			return result;
		}

		public static string SqlEscape( string val )
		{
			// Doubles each single quote, so it's becomes it''s. A null string throws.
			return val.Replace( "'", "''" );
		}
	}
}
