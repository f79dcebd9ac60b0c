/*
 * Defines the in-app purchase module contract, which also inherits the manager initialization and
 * lifecycle hooks.
 */
using System;
using UnityEngine;

namespace Belravio
{
	public enum IAPResult
	{
		Succeed,
		Failed,
		Cancelled
	}

	public interface IAPModule : CallbackObject, ManagerModule
	{
		/// <summary>
		/// The callback is optional and receives the product together with its result.
		/// </summary>
		void Purchase( IAPProduct product, Action<IAPProduct, IAPResult> callback = null );
		void Restore( Action<bool> callback = null );
		void Debug_ConsumeAllProducts();

		IAPMetadata GetMetadata( IAPProduct product );
		IAPListener GetListener();
	}

	public class IAPMetadata
	{
	}

	public class IAPListener
	{
	}
}
