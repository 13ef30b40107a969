// Stand-in for ExcelDataReader 2.x's Excel namespace, handing on to ExcelDataReader 3.6.0.
using System.Data;
using System.IO;
using System.Text;
using global::ExcelDataReader;

namespace Excel
{
	public static class ExcelReaderFactory
	{
		// ExcelDataReader 3 asks for code page 1252 even for .xlsx; .NET has it only once registered.
		static ExcelReaderFactory() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

		public static IExcelDataReader CreateOpenXmlReader(Stream fileStream) =>
			global::ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(fileStream);

		// One table per sheet, every row kept as data (no header row), as 2.x did by default.
		public static DataSet AsDataSet(this IExcelDataReader reader)
		{
			var dataSet = new DataSet();
			do
			{
				DataTable table = dataSet.Tables.Add(reader.Name);
				for (int i = 0; i < reader.FieldCount; i++)
				{
					table.Columns.Add();
				}
				while (reader.Read())
				{
					var values = new object[reader.FieldCount];
					for (int i = 0; i < values.Length; i++)
					{
						values[i] = reader.GetValue(i);
					}
					table.Rows.Add(values);
				}
			}
			while (reader.NextResult());
			return dataSet;
		}
	}
}
