/*
 * Keeps delegates taking one argument type in the order they were added, and ExecuteAll calls each
 * of them in that order with the same argument.
 */
using System.Collections.Generic;

namespace DorraLor.FpReport
{
public delegate void MyDelgate<T>(T methodToexecute);

public class DelegateList<T>
	{
		List<MyDelgate<T>> _mydelgateList = new List<MyDelgate<T>>();

		public void Add(MyDelgate<T> del)
		{
		_mydelgateList.Add(del);
		}

		public void ExecuteAll(T methodToexecute)
		{
			foreach (MyDelgate<T> MyD in _mydelgateList)
			{
			MyD(methodToexecute);
			}
		}
	}
}
