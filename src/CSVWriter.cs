using System;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Writes a comma-separated file: the header row first, then a row per EndRow. Cells holding a
/// comma, quote or line break are quoted, as CSVReader reads them.
/// </summary>
public class CSVWriter : IDisposable
{
	private StreamWriter m_writer;
	private StringBuilder m_row = new StringBuilder();
	private bool m_rowHasCells;

	public CSVWriter(string path, string[] header)
	{
		m_writer = new StreamWriter(path, false, new UTF8Encoding(false));

		if (header != null)
		{
			foreach (string column in header)
			{
				WriteString(column);
			}
			EndRow();
		}
	}

	public void WriteString(string value)
	{
		if (m_rowHasCells)
		{
			m_row.Append(',');
		}
		m_rowHasCells = true;

		if (value == null)
		{
			return;
		}

		if (value.IndexOfAny(new char[] { ',', '"', '\n', '\r' }) >= 0)
		{
			m_row.Append('"').Append(value.Replace("\"", "\"\"")).Append('"');
		}
		else
		{
			m_row.Append(value);
		}
	}

	public void WriteInt(int value)
	{
		WriteString(value.ToString(CultureInfo.InvariantCulture));
	}

	public void EndRow()
	{
		m_writer.WriteLine(m_row.ToString());
		m_row.Length = 0;
		m_rowHasCells = false;
	}

	public void Dispose()
	{
		if (m_writer != null)
		{
			m_writer.Dispose();
			m_writer = null;
		}
	}
}
