/*
 * Checks how ViewModelCAD's commands and Enable flags follow its state. Adding an item enters
 * new-item editing and turns off the list actions. Losing the network blocks saving but still
 * allows cancelling. A selection and the Can flags turn commands on, being busy turns them off,
 * and editing followed by cancelling returns to the list.
 */
using RenriVik.Helpers;
using Xunit;

namespace RenriVik.Tests;

public class ViewModelCADTests
{
    [Fact]
    public void DodanieOtwieraEdycjeAUtrataSieciBlokujeZapis()
    {
        ViewModelCAD model = new ViewModelCAD();
        bool dodano = false;
        // The handler records IsEdit at the moment EhAddItem fires, so the test proves edit mode
        // is already on when the event is raised.
        model.EhAddItem += (s, e) => dodano = model.IsEdit;
        Assert.True(model.CmAddItem.CanExecute(null));

        model.CmAddItem.Execute(null);

        Assert.True(dodano);
        Assert.True(model.IsNew);
        Assert.False(model.IsList);
        Assert.False(model.EnableAddItem);
        Assert.False(model.EnableRefreshItems);
        Assert.True(model.CmSaveItem.CanExecute(null));
        Assert.True(model.EnableCancelItem);

        // Setting IsNet to false changes NetStatus and turns off saving, but cancelling stays
        // available.
        model.IsNet = false;

        Assert.Equal("Offline", model.NetStatus);
        Assert.False(model.CmSaveItem.CanExecute(null));
        Assert.True(model.EnableCancelItem);
    }

    [Fact]
    public void ZaznaczenieZajetoscIFlagiCanWlaczajaPolecenia()
    {
        ViewModelCAD model = new ViewModelCAD();
        Assert.False(model.EnableEditItem);
        Assert.False(model.EnablePrint);

        model.IsSelectData = true;
        model.CanPrint = true;
        Assert.True(model.EnableCopyItem && model.EnableEditItem && model.EnableDeleteItem && model.EnablePrint);

        // While busy, every action checked here is off, even though the selection and CanPrint are
        // still set.
        model.IsBusy = true;
        Assert.Equal("Jestem zajęty. Poczekaj...", model.BusyStatus);
        Assert.False(model.EnableEditItem || model.EnablePrint || model.EnableAddItem || model.EnableRefreshItems);

        model.IsBusy = false;
        model.OnCmEditItem();
        // In edit mode, CanSave set to false is enough to turn off EnableSaveItem.
        model.CanSave = false;
        Assert.False(model.EnableSaveItem);
        model.OnCmCancelItem();
        Assert.True(model.IsList);
        Assert.True(model.EnableEditItem);
    }
}
