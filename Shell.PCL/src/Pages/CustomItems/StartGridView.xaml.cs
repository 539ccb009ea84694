/*
 * A content view that collects start cells into rows of fixed length and places them on its
 * absolute layout. Add only records a cell in a row. AddSubviews must be called afterwards to put
 * the recorded cells on screen, row by row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shell.PCL.Pages.CustomItems
{
	public partial class StartGridView : ContentView
	{
		public AbsoluteLayout ItemsAbsoluteLayout { get { return myLayout; } }

		public List<List<StartViewCell>> Rows {  get { return _rows; } }


		private List<List<StartViewCell>> _rows = new List<List<StartViewCell>>();
		/// <summary>
		/// It stays 0 with the parameterless constructor; the check in Add then fails every time,
		/// so each cell gets a row of its own.
		/// </summary>
		private int NumberOfItemsPerRow;

		public StartGridView()
		{
			InitializeComponent();
		}

		public StartGridView(int numberOfItemsPerRow)
		{
			InitializeComponent();
			NumberOfItemsPerRow = numberOfItemsPerRow;
		}

		public void Add(StartViewCell item)
		{
			// A cell joins the last row until that row holds NumberOfItemsPerRow cells; with 3 per
			// row, the fourth cell opens a second row.
			if (_rows.Any() && _rows.Last().Count < NumberOfItemsPerRow)
			{
				_rows.Last().Add(item);
			}
			else
			{
				_rows.Add(new List<StartViewCell>{item});
			}
		}

		protected override void InvalidateLayout()
		{
			base.InvalidateLayout();
		}

		public void AddSubviews()
		{
			// Puts the cells of the rows on the layout, row by row.
			foreach (List<StartViewCell> items in _rows.ToList())
			{
				foreach (StartViewCell item in items.ToList())
				{
					myLayout.Children.Add(item);
				}
			}
		}
	}
}
