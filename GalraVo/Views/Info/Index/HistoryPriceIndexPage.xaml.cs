/*
 * Code-behind for a compiled-XAML Xamarin.Forms page that adds no logic beyond loading its markup.
 */
using System;
using GalraVo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Info.Index
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IndexesPage : ContentPage
	{
		public IndexesPage()
		{
			// Builds the controls declared in the XAML; named elements are null until this runs.
			InitializeComponent();
		}
	}
}
