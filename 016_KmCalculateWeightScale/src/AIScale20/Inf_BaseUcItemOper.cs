/*
 * Declares what an item control on the scale screen must offer: loading a LocalItemInfo at a
 * vertical position, setting and reading its image, and updating the money shown for a weight.
 */
using Km_CalculateWeightScale.Common;
namespace Km_CalculateWeightScale.AIScale20
{
    interface Inf_BaseUcItemOper
    {
        void LoadItemInfo(LocalItemInfo info, int y);

        bool IsNeedShow();

        LocalItemInfo GetItemInfo();

        void SetImage(byte[] pic);

        void SetImage(string path2);

        string GetImagePathByTag();

        System.Drawing.Image GetImage();

        void SetMoney(double weight);
    }
}
