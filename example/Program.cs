using System;
using System.IO;
using BeldeRix;

// Saves an expense category from JSON as the category page does, then writes the category grid
// file beside the grid stylesheet and prints it.
class Program
{
    static int Main()
    {
        Exp_Category category = new Exp_Category(1);
        string json = "{\"exp_cat_name\":\"Parking\",\"gl_code\":\"7400\",\"pay_type_id\":\"1\",\"exp_cat_type\":\"2\",\"flag_cat\":\"1\"}";
        if (!category.SaveExpFuelCatMaster(json, 1))
        {
            Console.WriteLine(category.ErrorLog);
            return 1;
        }
        string gridFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExpCategories.xml");
        if (!category.PopulateExpFuelCategoryXML(10, "First", 0, "", gridFile, 2))
        {
            Console.WriteLine(category.ErrorLog);
            return 1;
        }
        Console.WriteLine(File.ReadAllText(gridFile));
        return 0;
    }
}
