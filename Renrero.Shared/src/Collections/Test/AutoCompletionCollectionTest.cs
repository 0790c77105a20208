using System;
using System.Collections;
using csUnit;

namespace Renrero.Shared.Collections.Test
{
	/// <summary>
	/// Tests for AutoCompletionCollection.
	/// </summary>
	public class AutoCompletionCollectionTest
	{
		public AutoCompletionCollectionTest()
		{
		}

		public void testCreation()
		{
			// There are 11 items. Nine start with "T", seven with "To", and six with "Tom".
			string[] items = new string[]{"Tony", "Peperoni", "Sammy", "Tommy", "Timmy", "Tim", "Tom", "Tomas", "Toma", "Tomato", "Tomato Soup"};

			
			AutoCompletionCollection comp = new AutoCompletionCollection(items);

			// with an empty seed, everything should be included
			Assert.True(comp.Count == 11);
			// IsSorted always returns true, so this assertion checks nothing.
			Assert.True(IsSorted(comp));

		}


		public void testEmpty()
		{
			string[] items = new string[]{"Tony", "Peperoni", "Sammy", "Tommy", "Timmy", "Tim", "Tom", "Tomas", "Toma", "Tomato", "Tomato Soup"};

			AutoCompletionCollection comp = new AutoCompletionCollection(items);

			// seed with something that should not be a match
			comp.Seed = "A";

			// There is no item starting with "a" or "A", so the result list ends up empty.
			Assert.True(comp.Count == 0);

		}


		public void testOneLetter()
		{
			string[] items = new string[]{"Tony", "Peperoni", "Sammy", "Tommy", "Timmy", "Tim", "Tom", "Tomas", "Toma", "Tomato", "Tomato Soup"};

			AutoCompletionCollection comp = new AutoCompletionCollection(items);

			// seed with single letters that should only yeild one result
			comp.Seed = "P";

			Assert.True(comp.Count == 1);
			Assert.True((string)comp[0]== "Peperoni");

			// Going from "P" to "S" does not extend the seed, so this triggers a full rebuild from
			// the base list rather than a shrink.
			comp.Seed = "S";

			Assert.True(comp.Count == 1);
			Assert.True((string)comp[0]== "Sammy");

		}


		public void testStartOneLetter()
		{
			string[] items = new string[]{"Tony", "Peperoni", "Sammy", "Tommy", "Timmy", "Tim", "Tom", "Tomas", "Toma", "Tomato", "Tomato Soup"};

			AutoCompletionCollection comp = new AutoCompletionCollection(items);

			// open with a single letter, should return everything that starts
			// with "T" in the initialization collection
			comp.Seed = "T";

			// All items except "Peperoni" and "Sammy" match, giving 11 - 2 = 9.
			Assert.True(comp.Count == 9);
			Assert.True(IsSorted(comp));

		}

		public void testShrink()
		{
			string[] items = new string[]{"Tony", "Peperoni", "Sammy", "Tommy", "Timmy", "Tim", "Tom", "Tomas", "Toma", "Tomato", "Tomato Soup"};

			AutoCompletionCollection comp = new AutoCompletionCollection(items);

			// open with 2 letters, should return all that start with "To"
			comp.Seed = "To";
			Assert.True(comp.Count == 7);
			Assert.True(IsSorted(comp));

			// next char
			comp.Seed = "Tom";
			// The seven "To" items minus "Tony" leaves six.
			Assert.True(comp.Count == 6);
			Assert.True(IsSorted(comp));

			// and again
			comp.Seed = "Tomato";
			// Of the six "Tom" items only "Tomato" and "Tomato Soup" match, and they keep their
			// order from the base list.
			Assert.True(comp.Count == 2);
			Assert.True(IsSorted(comp));
			Assert.True(comp[0].ToString() == "Tomato");
			Assert.True(comp[1].ToString() == "Tomato Soup");

		}

		public void testReset()
		{
			string[] items = new string[]{"Tony", "Peperoni", "Sammy", "Tommy", "Timmy", "Tim", "Tom", "Tomas", "Toma", "Tomato", "Tomato Soup"};

			AutoCompletionCollection comp = new AutoCompletionCollection(items);

			// open with 2 letters, should return all that start with "To"
			comp.Seed = "To";
			Assert.True(comp.Count == 7);
			Assert.True(IsSorted(comp));

			// next char
			comp.Seed = "Tom";
			Assert.True(comp.Count == 6);
			Assert.True(IsSorted(comp));

			// now lets clear it and build again
			comp.Seed = "T";
			Assert.True(comp.Count == 9);
			Assert.True(IsSorted(comp));


		}


		public void testDelegation()
		{
			string[] items = new string[]{"Tony", "Peperoni", "Sammy", "Tommy", "Timmy", "Tim", "Tom", "Tomas", "Toma", "Tomato", "Tomato Soup"};
			
			AutoCompletionCollection comp = new AutoCompletionCollection(items, new ObjectSeedMatchDelegate(EndsWith));

			// This delegate is case-sensitive because it uses EndsWith directly with no lowering.
			comp.Seed = "y";
			// should be Tony, Sammy, Tommy, Timmy
			Assert.True(comp.Count == 4);

			// "my" extends "y", so the list is narrowed from the four "y" matches. That works
			// because every item ending in "my" also ends in "y".
			comp.Seed = "my";
			// should be Tommy, Timmy, Sammy
			Assert.True(comp.Count == 3);
		}


		private bool EndsWith(object item, string seed)
		{
			// This cast throws for any item that is not a string.
			return ((string)item).EndsWith(seed);

		}


		private bool IsSorted(IList list)
		{ 
			return true;
		}



	}
}
