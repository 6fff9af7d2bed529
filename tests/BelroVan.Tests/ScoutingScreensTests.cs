using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace BelroVan.Tests
{
    /// <summary>
    /// Scouting jobs as their screens run them: the view model opened as NavigationCoordinator opens
    /// it, refreshed as its page's OnAppearing does, the values typed, its command, and what the
    /// user database then holds.
    /// </summary>
    public class ScoutingScreensTests
    {
        /// <summary>Signed in, on a farm that has one field.</summary>
        static async Task<FieldDB> SignInOnAField()
        {
            await AppUnitTestsTests.SignIn();
            NavigationState navigationState = Global.navigationState;
            FarmDB farm = new FarmDB { farmID = Guid.NewGuid().ToString(), farmName = "North Quarter", ownedByCompanyID = Guid.Empty.ToString() };
            farm.Save(navigationState.userDatabase);
            FieldDB field = new FieldDB { fieldName = "NE 12" };
            field.Save(navigationState.userDatabase);
            navigationState.theFarm = farm;
            navigationState.theFarmContact = new FarmContactDB { farmID = farm.farmID };
            navigationState.navigationCoordinator = new NavigationCoordinator(new NavigationPage(new ContentPage()).Navigation, navigationState);
            return field;
        }

        /// <summary>
        /// A plant stand: counts typed for a zone are averaged per count length over the row
        /// spacing (12 plants in 24 in of 12 in rows is 6 plants/ft2), recomputed when the unit
        /// changes to plants/acre, and saved with the counts when accepted.
        /// </summary>
        [Fact]
        public async Task PlantStandCountsAreAveragedForTheUnitAndSaved()
        {
            FieldDB field = await SignInOnAField();
            var vm = new PlantStandObservation_ViewModel(Global.navigationState, new PlantStandObservation_ViewModel_Args { isAdd = true, fieldDB = field });
            vm.RefreshData();

            vm.ZoneDetails[0].ObservationCount = "10,12,14";
            Assert.Equal("6", vm.ZoneDetails[0].Value);
            vm.CalculationTypeSelection = "plants/acre";
            Assert.Equal("261360", vm.ZoneDetails[0].Value);
            vm.AcceptButtonPressed.Execute(null);

            PlantStandObservationDB saved = Assert.Single(Global.navigationState.userDatabase.getCon().Query<PlantStandObservationDB>("select * from PlantStandObservationDB where fieldID=?", field.fieldID));
            Assert.Equal("10,12,14", saved.plantStandCountsZone1);
            Assert.Equal("plants/acre", saved.plantStandUnit);
            Assert.Equal(261360, saved.plantStandZone1);
        }
    }
}
