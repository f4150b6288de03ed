/*
 * Shows one student's name, registration number and score on a page with no navigation bar, blocks
 * the device back button, and returns to the root page once the user confirms.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrivaVia.Model;

namespace PrivaVia.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultPage : ContentPage
    {
        StudentResult thestudent { get; set; }
        public ResultPage(StudentResult student)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            thestudent = student;
            StudentName.Text = thestudent.name;
            Regnum.Text = thestudent.regnumber;
            Score.Text = thestudent.score;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the device back button never
            // leaves this page.
            return true;
        }

        async void Home_Clicked(object sender, EventArgs e)
        {
            //send them back to home
            var confirm = await DisplayAlert("Alert", "Go Home?", "YES", "NO");
            // Answering NO leaves the navigation stack as it is.
            if (!confirm) { return; }
            await Navigation.PopToRootAsync();
        }
    }
}
