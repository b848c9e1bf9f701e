/*
 * Creates transaction scopes that join any ambient transaction or start a new one, with
 * serializable isolation and a 30-second timeout.
 */
using System;
using System.Transactions;

namespace Spitfire.Sql
{
	public sealed class SqlScope
	{
		#region Factories

		public static TransactionScope GetScope()
		{
			return new TransactionScope(
				TransactionScopeOption.Required,
				new TransactionOptions()
				{
					IsolationLevel = System.Transactions.IsolationLevel.Serializable,
					Timeout = TimeSpan.FromSeconds(30)
				}
			);
		}

		#endregion Factories
	}
}
