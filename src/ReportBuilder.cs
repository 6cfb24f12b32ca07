using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using evmebex.ooReport;
using System.ComponentModel;

/// <summary>
/// Collects data sources and typed parameters for one report session and drives query, progress and
/// output; the data and parameter collections share this instance's session.
/// </summary>
public sealed class ReportBuilder : Component
{
    private ExcelSession m_Session;
    private MeldavelDataCollection m_DataCollection;
    private ParametersCollection m_ParametersCollection;
    private int m_RecordCount;
    private int m_RecordIndex;
    private bool m_IsAbort;
    private string m_strModuleName = string.Empty;
    private string m_strParamDesc = string.Empty;
	
    /// <summary>
    /// 1.查询前发生
    /// </summary>
    private BeforeRenderHandler OnQueryBefore;
    public delegate void BeforeRenderHandler(ReportBuilder sender);

    /// <summary>
    /// 2.读取数据后
    /// </summary>
    private ProgressHandler OnRecordRead;
    public delegate void ProgressHandler(ReportBuilder sender, int nIndex);

    /// <summary>
    /// 3.查询后发生
    /// </summary>
    private AfterRenderHandler OnQueryAfter;
    public delegate void AfterRenderHandler(ReportBuilder sender);
	
    public ReportBuilder()
    {
        this.m_Session = new ExcelSession();
        this.m_DataCollection = new MeldavelDataCollection(this, this.m_Session);
        this.m_ParametersCollection = new ParametersCollection(this, this.m_Session);
    }
    
    /// <summary>
    /// 模块名称，通过该属性可以返回模块名称
    /// </summary>
    public string GetReportName()
    {
        return m_strModuleName;
    }
    
    /// <summary>
    /// 模块名称，通过该属性可以设置模块名称
    /// </summary>
    public void SetReportName(string value)
    {
        m_strModuleName = value;
    }
    
    /// <summary>
    /// 获取参数列表描述
    /// </summary>
    public string GetReportTitle()
    {
        return m_strParamDesc;
    }
    
    /// <summary>
    /// 设置参数列表描述
    /// </summary>
    public void SetReportTitle(string value)
    {
        m_strParamDesc = value;
    }
    
    /// <summary>
    /// 增加DataSet到对象列表
    /// </summary>
    public void BindDataSet(string aliasName, string rangeName, DataSet value)
    {
        m_DataCollection.Add(aliasName, rangeName, value);
    }
    
    /// <summary>
    /// 增加DataTable到对象列表
    /// </summary>
    public void BindDataTable(string aliasName, string rangeName, DataTable value)
    {
        m_DataCollection.Add(aliasName, rangeName, value);
    }
    
    /// <summary>
    /// 增加DataView到对象列表
    /// </summary>
    public void BindDataView(string aliasName, string rangeName, DataView value)
    {
        m_DataCollection.Add(aliasName, rangeName, value);
    }
    
    /// <summary>
    /// 增加DataView到对象列表
    /// </summary>
    public void BindDataViewSource(string aliasName, DataView value)
    {
        m_DataCollection.Add(aliasName, value);
    }
    
    /// <summary>
    /// 增加DataTable到对象列表
    /// </summary>
    public void BindDataTableLimited(string aliasName, DataTable value, int position)
    {
        m_DataCollection.Add(aliasName, value, position);
    }
    
    /// <summary>
    /// 增加Parameter到对象列表
    /// </summary>
    public void AddParameter(string name, Type type, object value)
    {
        m_ParametersCollection.Add(name, type, value);
    }
    
    /// <summary>
    /// 清除列表DataCollection
    /// </summary>
    public void ClearDataSources()
    {
        m_DataCollection.Clear();
    }

    /// <summary>
    /// 初始化参数配置
    /// </summary>
    public void PreviewReport()
    {
        // Loads the template with the where and aggregate parts hidden, and runs no query and
        // raises no notification.
        m_Session.Connect();
        if (m_Session.IsConnected())
        {
            RenderOptions defParams;
            defParams.WhereVisible = false;
            defParams.AggregateVisible = false;
            defParams.AggregateAdded = false;
            m_Session.LoadTemplate(m_strModuleName, defParams, CellData.Always);
        }
    }
    
    /// <summary>
    /// 清除参数列表
    /// </summary>
    public void ClearParameters()
    {
        m_ParametersCollection.Clear();
    }

    /// <summary>
    /// 执行Query操作，同时触发Query事件
    /// </summary>
    private void ExecQuery()
    {
        // A cancel ends only the run it was given in; each run starts anew.
        m_IsAbort = false;
        RaiseBeforeRender();
        m_Session.Connect();
        if (m_Session.IsConnected())
        {
            RenderOptions defParams;
            defParams.WhereVisible = true;
            defParams.AggregateVisible = true;
            defParams.AggregateAdded = false;
            // Parameters and sources are written only when the template named by the module name
            // was loaded; otherwise no source is filled, yet the after-render notification still
            // fires.
            if (m_Session.LoadTemplate(m_strModuleName, defParams, CellData.Always))
            {
                m_ParametersCollection.Fill();
                m_ParametersCollection.Write();
                // The total is summed over every bound source before any is filled, so a progress
                // handler sees the full count from the first record; e.g. sources with 120 and 30
                // filtered rows give 150.
                m_RecordCount = 0;
                for (int i = 0; i < m_DataCollection.Count; i++)
                {
                    m_RecordCount += m_DataCollection.GetItem(i).GetRowCount();
                }
                m_RecordIndex = 0;
                // Reset before filling so progress restarts at 0 for this run; the total from the
                // loop above is the upper bound it counts toward.
                for (int i = 0; i < m_DataCollection.Count; i++)
                {
                    m_DataCollection.GetItem(i).Fill();
                    m_DataCollection.GetItem(i).Write();
                    // Checked only after a source has been filled and written, so a cancel takes
                    // effect between sources; sources after the current one are skipped.
                    if (m_IsAbort)
                    {
                        break;
                    }
                }
            }
        }
        // Raised even when the connection or the template load fails, so handlers always get a
        // closing call for each opening call.
        RaiseAfterRender();
        // Only an aborted run drops the connection; a finished run stays connected so the caller
        // can show, save, open, print or preview it.
        if (m_IsAbort)
        {
            m_Session.Disconnect();
        }
    }
    
    /// <summary>
    /// 1.执行查询并显示报表
    /// </summary>
    public void ShowReport()
    {
        ExecQuery();
        if (!m_IsAbort)
        {
            m_Session.SetVisible(true);
        }
    }
    
    /// <summary>
    /// 2.执行查询并保存到指定文件
    /// </summary>
    public void SaveReport(string filePath)
    {
        ExecQuery();
        if (!m_IsAbort)
        {
            m_Session.SaveAs(filePath, string.Empty);
        }
    }
    
    /// <summary>
    /// 终止数据取出操作
    /// </summary>
    public void Cancel()
    {
        // The flag is set before the data sources are told to stop, so ExecQuery's check after the
        // current source already sees it.
        m_IsAbort = true;
        m_DataCollection.UserAbort();
    }
    
    /// <summary>
    /// 3.执行查询并打开指定文件
    /// </summary>
    public void PrintReportTo(string filePath)
    {
        ExecQuery();
        if (!m_IsAbort)
        {
            m_Session.Open(filePath);
        }
    }
    
    /// <summary>
    /// 4.执行查询并打印
    /// </summary>
    public void ExportReport()
    {
        ExecQuery();
        if (!m_IsAbort)
        {
            m_Session.Print();
        }
    }
    
    /// <summary>
    /// 5.执行查询并打印预览
    /// </summary>
    public void PrintReport()
    {
        ExecQuery();
        if (!m_IsAbort)
        {
            m_Session.PrintPreview();
            m_Session.SetVisible(true);
        }
    }
    
    /// <summary>
    /// 查询当前记录索引
    /// </summary>
    public int GetProcessedCount()
    {
        return m_RecordIndex;
    }
    
    /// <summary>
    /// 设置当前记录索引
    /// </summary>
    public void SetProcessedCount(int value)
    {
        // Lets the data sources advance the processed count during a query; the builder itself
        // only resets it to 0.
        m_RecordIndex = value;
    }
    
    /// <summary>
    /// 查询当前总记录数
    /// </summary>
    public int GetTotalCount()
    {
        return m_RecordCount;
    }
    
    /// <summary>
    /// 设置当前总记录数
    /// </summary>
    public void SetTotalCount(int value)
    {
        m_RecordCount = value;
    }

    /// <summary>
    /// Synchronized locks this instance so concurrent subscribe and unsubscribe calls do not lose a
    /// handler.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddProgressHandler(ProgressHandler value)
    {
        OnRecordRead += value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveProgressHandler(ProgressHandler value)
    {
        OnRecordRead -= value;
    }
    
    /// <summary>
    /// 记录索引增加触发事件
    /// </summary>
    public void RaiseProgress(int nIndex)
    {
        // Any number may be passed; the builder does not compare it to the total, so handlers must
        // not assume it stays within range.
        ProgressHandler handler = OnRecordRead;
        if (handler != null)
        {
            handler(this, nIndex);
        }
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddBeforeRenderHandler(BeforeRenderHandler value)
    {
        OnQueryBefore += value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveBeforeRenderHandler(BeforeRenderHandler value)
    {
        OnQueryBefore -= value;
    }

    /// <summary>
    /// Query事件触发管理
    /// </summary>
    public void RaiseBeforeRender()
    {
        if (OnQueryBefore != null)
        {
            OnQueryBefore(this);
        }
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddAfterRenderHandler(AfterRenderHandler value)
    {
        OnQueryAfter += value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveAfterRenderHandler(AfterRenderHandler value)
    {
        OnQueryAfter -= value;
    }

    public void RaiseAfterRender()
    {
        if (OnQueryAfter != null)
        {
            OnQueryAfter(this);
        }
    }
}
