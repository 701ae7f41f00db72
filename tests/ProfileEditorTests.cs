/*
 * Checks that the profile editor raises PropertyChanged for SelectedSku when the value changes,
 * and raises nothing when the same value is set again.
 */
using System.Collections.Generic;
using Xunit;

namespace Fentetia.Pcee.Dtpc.Tests
{
    public class ProfileEditorTests
    {
        [Fact]
        public void ChangingTheSkuRaisesTheNameTheViewWaitsFor()
        {
            // The main model reads the registry: Mono's, in the test's temporary folder.
            TestRegistry.Reset();
            DtpcProfileEditorViewModel profileEditor = new MVC.Model.MainModel().ProfileEditorViewModel;
            List<string> changes = new List<string>();
            profileEditor.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

            profileEditor.SelectedSku = 1;
            // Repeating the same value must add nothing to the list.
            profileEditor.SelectedSku = 1;

            Assert.Equal(new[] { "SelectedSku" }, changes);
        }
    }
}
