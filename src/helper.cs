using System.Web.UI.WebControls;

public static class LogText
{
    public static string New=UserHelper.GetUserName + "提交了一个新的申请。";
}

public class AppStatus
{
  
    public string ReceiveStatus(object _status)
    {
        if (_status == null) return "";
        if (_status.ToString()== "0")
        {
              return  "<font color=green>Accepted </font>";
           
                
        }
        else if (_status.ToString() == "1") 
        {
            return "<font color=blue>Accepted </font>";
        
        }
        else if (_status.ToString() == "2") 
        {
            return "<font color=red>Rejected </font>";
        }
        return "";
    }
    public static string GetAudit(string status)
    {
        if (status == "1")
            return " <span style='color:green'>同意</span>";
        if (status == "-1")
            return " <span style='color:red'>拒绝</span>";
        
       
        if (status == "0")
            return " <span style='color:blue'>等待中</span>";
        if (status == "-2")
            return " <span style='color:Orange'>部分拒绝</span>";
        
        
        if (status == "-9")
        {
            return " <span style='color:gray'>--</span>";
        }
        return " <span style='color:gray'>取消</span>";
    }
    public static string GetProcess(string process)
    {
        string str = "";
        switch (process)
        {
            case "1":
                str = "<span style='color:green'>正常</span>";
                break;
            case "2":
                str = "<span style='color:gray'>已取消</span>";
                break;
            case "3":
                str = "<span style='color:red'>有更新</span>";
                break;
            case "4":
                str = "<span style='color:red'>已取消</span>";
                break;
            case "5":
                str = "<span style='color:red'>有更新</span>";
                break;
            case "6":
                str = "<span style='color:black'>已经完成</span>";
                break;
            default:
                break;
        }
        return str;
    }
    public static void FillAuditStatus(ListControl status)
    {
        ListItem pass = new ListItem("Pass", "1");
        pass.Attributes.Add("style", "color:green");
        ListItem deny = new ListItem("Deny", "-1");
        deny.Attributes.Add("style", "color:red");
        ListItem wait = new ListItem("Wait", "0");
        wait.Attributes.Add("style", "color:orange");

        status.Items.Add(pass);
        status.Items.Add(deny);
        status.Items.Add(wait);

    }

}
