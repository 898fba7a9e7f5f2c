using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Reads a comma-separated file row by row. A cell may be quoted ("a, b"), with "" standing for a
/// quote inside it. With hasHeader set the first row is skipped; otherwise it is read like any
/// other row.
/// </summary>
public class CSVReader : IDisposable
{
	private StreamReader m_reader;
	private List<string> m_cells = new List<string>();
	private int m_cellIndex;

	public CSVReader(string path, bool hasHeader)
		: this(path, Encoding.UTF8, hasHeader)
	{
	}

	public CSVReader(string path, Encoding encoding, bool hasHeader)
	{
		m_reader = new StreamReader(path, encoding);

		if (hasHeader)
		{
			NextRow();
		}
	}

	/// <summary>
	/// Moves to the next row; false at the end of the file.
	/// </summary>
	public bool NextRow()
	{
		m_cells.Clear();
		m_cellIndex = 0;

		string line = m_reader.ReadLine();
		if (line == null)
		{
			return false;
		}

		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		int i = 0;

		while (true)
		{
			if (i >= line.Length)
			{
				if (quoted)
				{
					// A quoted cell goes on over the line break.
					string nextLine = m_reader.ReadLine();
					if (nextLine != null)
					{
						cell.Append('\n');
						line = nextLine;
						i = 0;
						continue;
					}
				}
				m_cells.Add(cell.ToString());
				break;
			}

			char c = line[i++];

			if (quoted)
			{
				if (c == '"')
				{
					if (i < line.Length && line[i] == '"')
					{
						cell.Append('"');
						++i;
					}
					else
					{
						quoted = false;
					}
				}
				else
				{
					cell.Append(c);
				}
			}
			else if (c == '"')
			{
				quoted = true;
			}
			else if (c == ',')
			{
				m_cells.Add(cell.ToString());
				cell.Length = 0;
			}
			else if (c != '\r')
			{
				cell.Append(c);
			}
		}

		return true;
	}

	/// <summary>
	/// The next cell of the row; empty past its end.
	/// </summary>
	public string ReadString()
	{
		if (m_cellIndex < m_cells.Count)
		{
			return m_cells[m_cellIndex++];
		}
		return string.Empty;
	}

	/// <summary>
	/// The next cell as a whole number; 0 when it is not one.
	/// </summary>
	public int ReadInt()
	{
		int value;
		if (int.TryParse(ReadString().Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
		{
			return value;
		}
		return 0;
	}

	public void Dispose()
	{
		if (m_reader != null)
		{
			m_reader.Dispose();
			m_reader = null;
		}
	}
}
