/*
 * Drives the loading screen: on enable it copies the bundled asset list and files from streaming
 * assets into persistent storage, once, marked by successfiles.txt. It then downloads the server's
 * files.txt and fetches each listed file that is missing or whose MD5 differs. Both passes parse
 * "name|md5" lines and report progress through filValue, which Update draws onto the bar and
 * marker until isOverUpdateAB becomes true. Network failures schedule StopStartUpdateHotData,
 * which restarts the update coroutine by name, while queding keeps prompting as long as the device
 * has no network.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;

/// <summary>
/// 对比远端的资源文件和本地的资源文件的不同，然后做更新等操作
/// </summary>
public class LoadingPanel : MonoBehaviour
{
    private bool isFirst = true;

    private Image FillImage;
    private Text BarLabel;
    private RectTransform loadingPoint;

    /// <summary>
    /// Set false whenever an update starts and true 0.3 seconds after InitResourseConfig is
    /// dispatched; while false, Update redraws the bar from filValue every frame.
    /// </summary>
    public  bool isOverUpdateAB = false;

    void Awake()
    {
        FillImage = DisplayUtil.GetChildComponent<Image>(gameObject, "FillImage");
        BarLabel = DisplayUtil.GetChildComponent<Text>(gameObject, "BarLabel");
        loadingPoint = DisplayUtil.GetChildComponent<RectTransform>(gameObject, "loadingPoint");
    }

    /// <summary>
    /// Runs each time the panel is enabled, so re-enabling it starts the whole copy and update
    /// sequence again.
    /// </summary>
    void OnEnable()
    {
        StartUpdateData();
    }

    /// <summary>
    /// filValue is the bar's fill fraction, normally 0 to 1, written by ShowCopyRate, ShowRate and
    /// loadProgress and read by DrawAnimation; loopTime holds the next random delay of the
    /// simulated progress.
    /// </summary>
    private float loopTime = 0;
    private float filValue = 0;
    void Update()
    {
        if(!isOverUpdateAB){
            DrawAnimation();
        }
    }

    /// <summary>
    /// 开始更新数据
    /// </summary>
    public void StartUpdateData()
    {
        isOverUpdateAB = false;
        // The label change and coroutine start go through Loom.QueueOnMainThread, since Unity
        // objects such as Text and StartCoroutine must be used from the main thread.
        Loom.QueueOnMainThread(() =>
        {
            BarLabel.text = "正在载入游戏!";
            StartCoroutine(CheckLoaclData());   
        });
    }

    void TestVersion(){
        BarLabel.text = "正在检查更新";
        ProGressBar();
    }

    /// <summary>
    /// Starts simulated progress: loadProgress runs after a random 0.2 to 1.2 second delay and
    /// keeps rescheduling itself by name through Invoke until the bar is full.
    /// </summary>
    public void ProGressBar(){
        loopTime = RandomUtil.GetRandomFloat(0.2f, 1.2f);
        Invoke("loadProgress",loopTime);
    }

    public void loadProgress(){
        if(isFirst){
            isFirst = false;
        }
        loopTime = RandomUtil.GetRandomFloat(0.2f, 1.2f);
        // Each step adds a random 0.1 to 0.53; for example steps of 0.4, 0.35 and 0.3 reach 1.05,
        // which is clamped to 1 for the label and marker and ends the loop.
        filValue += RandomUtil.GetRandomFloat(0.1f, 0.53f);
        FillImage.fillAmount = filValue;
        if (filValue > 1)
        {
            filValue = 1;
        }
        BarLabel.text = "正在加载资源..." + (int)(filValue * 100) + "%";
        // The marker's x runs from minus half to plus half the image width; with a preferred width
        // of 400 and filValue 0.25, (int)100 minus 200 puts it at -100.
        float temp2 = (int)(FillImage.preferredWidth * filValue) - (FillImage.preferredWidth / 2);
        loadingPoint.localPosition = new Vector3(temp2, 0, 0);
        if (filValue < 1)
        {
            Invoke("loadProgress", loopTime);
        }
        else
        {
            // CancelInvoke with no argument drops every pending Invoke on this component,
            // including any scheduled StopStartUpdateHotData retry, before the login panel is
            // opened and the fill reset.
            CancelInvoke();
            Dispatcher.dispatchEvent(EventName.OpenLoginPanel);
            FillImage.fillAmount = 0;
        }
    }

    /// <summary>
    /// 先读取本地资源文件，然后从服务器获取最新的资源文件，对比本地和服务器的文件
    /// </summary>
    /// <returns></returns>
    public IEnumerator CheckLoaclData()
    {
        string successPath = Application.persistentDataPath;
        string successUrl = Application.persistentDataPath + "/successfiles.txt";
        // successfiles.txt is created only when the copy loop reaches its final line, so its
        // presence means the bundled files were already copied and the coroutine goes straight to
        // the network update and network check.
        if (File.Exists(successUrl))
        {
            StartCoroutine("CheckUpdateHotData");//更新AB资源2014年9月23日14:47:50
            StartCoroutine("queding");
            yield break;
        }
        //从本地获取文件，把文件复制道persistentDataPath目录下面
        string localFileUrl = ResourceUtil.GetWWWStreamingAssetsPath() + "files.txt";
        LogUtil.debug("-------------local2" + localFileUrl);
        // WWW is used because on some platforms, such as Android, streaming assets sit inside the
        // app package and cannot be read with File APIs.
        WWW localWWw = new WWW(localFileUrl);
        LogUtil.debug("-------------local22" + localFileUrl);
        yield return localWWw;
        // A local read failure only shows the error text on the label; nothing retries and no
        // copying takes place.
        if (localWWw.error != null)
        {
            LogUtil.debug("-------------local3" + localWWw.error);
            DownloadErrorFunc(localWWw.error,0);
            yield break;
        }
        //拷贝在server_development/AssetsBundles/files.txt文件到persistentDataPath目录下
        LogUtil.debug("-------------local4" + successPath);
        if (!Directory.Exists(successPath))
        {
            LogUtil.debug("----------------local5" + successPath);
            DirectoryInfo di = Directory.CreateDirectory(successPath);
        }
        LogUtil.debug("----------------zm13：" + successPath + "/files.txt");
        // The bundled list is saved as files.txt, which CheckUpdateHotData later compares by MD5
        // against the server list; a match there skips all per-file downloads.
        File.WriteAllBytes(successPath + "/files.txt", localWWw.bytes);
        LogUtil.debug("~~~~~~~~~~main_2:对比文件的下载完成：写入本地目录中");
        //文件切割
        // A list without a trailing newline gets one, so its last line is the empty one that finishes.
        string localFileTxt = localWWw.text.TrimEnd('\n') + "\n";
        // For example "a|x\nb|y" becomes "a|x\nb|y\n" and splits into three entries, the third
        // empty, so index 2 is the finishing line.
        string[] lines = localFileTxt.Split('\n');//切割下载下来的files.txt
        LogUtil.error("lines.Length:" + lines.Length);
        //文件拷贝
        for (int i = 0; i < lines.Length; i++) { //读取每一行的内容
            string line = lines[i];
            //判断是否空行
            if (string.IsNullOrEmpty(line)) {
                ShowCopyRate(i,lines.Length);
                // Empty lines before the end only advance the progress; the final one writes the
                // marker and starts both coroutines by name, which lets
                // StopCoroutine("CheckUpdateHotData") find the update coroutine later.
                if(i == lines.Length-1){
                    LogUtil.error("拷贝完成");
                    yield return new WaitForEndOfFrame();
                    LogUtil.debug("本地复制完成！");
                    File.Create(successUrl).Close();
                    StartCoroutine("CheckUpdateHotData");//更新AB资源2014年9月23日14:47:50
                    StartCoroutine("queding");
                }
                continue;
            }
            //读取file的name和md5
            string[] keyValue = lines[i].Split('|');
            string fileName = keyValue[0];
            string destinationPath = successPath + "/" + fileName;
            destinationPath = destinationPath.Trim();

            // A file missing from persistent data is copied without any hash check; one that
            // already exists is copied again only when its MD5 differs from the listed value.
            if(!File.Exists(destinationPath)){
                //返回字符串中指定路径的目录信息。
                LogUtil.debug("~~~~~~~~~~main_3:目录不存在 开始下载 文件名：" + fileName);
                string directoryName = Path.GetDirectoryName(destinationPath);
                Directory.CreateDirectory(directoryName);
                string sourcePath = fileName;
                string outFileName = null;
                if (string.IsNullOrEmpty(outFileName))
                {
                    outFileName = sourcePath;
                }
                string streamingSourcePath = Path.Combine(ResourceUtil.GetStreamingAssetsPath(), sourcePath);
                string outDestinationPath = Path.Combine(Application.persistentDataPath, outFileName);
                WWW localTXTWWw = new WWW(streamingSourcePath);
                yield return localTXTWWw;
                // A failed copy is only logged; the loop continues with the next entry and the
                // marker is still written on the final empty line.
                if (!string.IsNullOrEmpty(localTXTWWw.error))
                {
                    Debug.Log("www.error:" + localTXTWWw.error);
                }
                else
                {
                    if (File.Exists(outDestinationPath))
                    {
                        File.Delete(outDestinationPath);
                    }
                    FileStream fs = File.Create(outDestinationPath);
                    fs.Write(localTXTWWw.bytes, 0, localTXTWWw.bytes.Length);
                    fs.Flush();
                    fs.Close();
                    ShowCopyRate(i, lines.Length);
                    if (i == lines.Length - 1)
                    {
                        LogUtil.error("拷贝完成");
                        LogUtil.debug("本地复制完成！");
                        File.Create(successUrl).Close();
                        StartCoroutine("CheckUpdateHotData");//更新AB资源2014年9月23日14:47:50
                        StartCoroutine("queding");
                    }
                }
                // Disposing each WWW once its bytes are written releases it before the next file
                // is requested.
                localTXTWWw.Dispose();
                continue;
            }
            string sourcePathMd5 = keyValue[0];
            string outFileNameMd5 = null;
            if (string.IsNullOrEmpty(outFileNameMd5))
            {
                outFileNameMd5 = sourcePathMd5;
            }
            string streamingSourcePathMd5 = Path.Combine(ResourceUtil.GetStreamingAssetsPath(), sourcePathMd5);
            string outDestinationPathMd5 = Path.Combine(Application.persistentDataPath, outFileNameMd5);
            string md5KeyValue = keyValue[1];
            string md5 = getFileMd5(outDestinationPathMd5);
            // Listed and computed hashes are compared as exact strings, so an equal lowercase hex
            // MD5 leaves the persistent copy untouched.
            if (md5KeyValue == md5)
            {
                continue;
            }
            WWW localWWWTXT = new WWW(streamingSourcePathMd5);
            yield return localWWWTXT;
            if (!string.IsNullOrEmpty(localWWWTXT.error))
            {
                Debug.Log("www.error:" + localWWWTXT.error);
            }
            else
            {
                //拷贝AB资源到手机物理路径中
                if (File.Exists(outDestinationPathMd5))
                {
                    File.Delete(outDestinationPathMd5);
                }
                FileStream fs = File.Create(outDestinationPathMd5);
                fs.Write(localWWWTXT.bytes, 0, localWWWTXT.bytes.Length);
                fs.Flush();
                fs.Close();
                ShowCopyRate(i, lines.Length);
                if (i == lines.Length - 1)
                {
                    LogUtil.error("拷贝完成");
                    LogUtil.debug("本地复制完成！");
                    File.Create(successUrl).Close();
                    StartCoroutine("CheckUpdateHotData");//更新AB资源2014年9月23日14:47:50
                    StartCoroutine("queding");
                }
            }
            localWWWTXT.Dispose();
        }
    }

    /// <summary>
    /// 更新资源,更新成功后写入files.txt
    /// </summary>
    /// <returns></returns>
    public IEnumerator CheckUpdateHotData()
    {
        // Reset so the bar animates again when a retry restarts this coroutine.
        isOverUpdateAB = false;
        // Cancelling pending retries here turns the repeating no-network timer into a single
        // restart: StopStartUpdateHotData restarts this coroutine, which cancels the timer, and
        // only a new failure schedules it again.
        CancelInvoke("StopStartUpdateHotData");

        LogUtil.debug("~~~~~~~~~~main_1:进入对比文件的下载的协成");
        string successPath = string.Empty;
        // Android and iOS builds keep assets in persistent data, where CheckLoaclData copied them;
        // every other platform updates the streaming assets folder in place.
        if (Application.platform == RuntimePlatform.Android)
        {
            successPath = Application.persistentDataPath;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            successPath = Application.persistentDataPath;
        }
        else
        {
            successPath = Application.streamingAssetsPath;
        }
        LogUtil.debug("-------------zm7");
        // baseAssetURL is joined directly with file names, so it must end with a separator for the
        // URLs to resolve.
        string localFileUrl = GameContext.baseAssetURL + "files.txt";//获取服务器资源列表文件路径
        LogUtil.debug("-------------zm8" + localFileUrl);
        WWW localWWw = new WWW(localFileUrl);
        yield return localWWw;
        // Server errors reach DownloadErrorFunc in its default network mode, which schedules a
        // retry of this coroutine.
        if (localWWw.error != null)
        {
            LogUtil.debug("-------------zm9" + localWWw.error);
            DownloadErrorFunc(localWWw.error);
            yield break;
        }
        LogUtil.debug("-------------zm10" + successPath);
        if (!Directory.Exists(successPath))
        {
            LogUtil.debug("-------------zm11" + successPath);
            DirectoryInfo di = Directory.CreateDirectory(successPath);    
        }

        // The server list is saved as config/files.txt and hashed against files.txt, the list of
        // the last completed update or the bundled copy; identical hashes mean nothing changed and
        // every file check is skipped.
        if (File.Exists(successPath + "/files.txt"))
        {
            Directory.CreateDirectory(successPath + "/config");
            FileStream localFile = File.Create(successPath + "/config" + "/files.txt");//创建列表文件
            localFile.Write(localWWw.bytes, 0, localWWw.bytes.Length);
            localFile.Flush();  
            localFile.Close();
            string LocalMd5 = getFileMd5(successPath + "/config" + "/files.txt");
            string netMd5 = getFileMd5(successPath + "/files.txt");
            //先对domwload下来的字符串文件进行MD5值的判断
            if(LocalMd5 == netMd5){
                // ShowRate(1, 2) works out to (1 + 1) / 2 * 100 = 100, which fills the bar and
                // switches the label to the loading-config text.
                ShowRate(1,2);
                CancelInvoke("StopStartUpdateHotData");
                Debug.Log("更新完成，可以开始游戏了！");
                Dispatcher.dispatchEvent(EventName.InitResourseConfig);
                localWWw.Dispose();
                // The short wait keeps the bar drawn at full before isOverUpdateAB stops the
                // per-frame animation.
                yield return new WaitForSeconds(0.3f);
                isOverUpdateAB = true;
                yield break;
            }
        }
        Debug.Log("----------------zm12" + successPath);
        Debug.Log("----------------zm13：" + successPath + "/files.txt");
        // The list bytes are kept here because localWWw is disposed and reused for each file
        // download, yet the list is written to files.txt only at the end.
        byte[] localbytes = localWWw.bytes;
        Debug.Log("----------------zm14");

        LogUtil.debug("~~~~~~~~~~main_2:对比文件的下载完成：写入本地目录中");
        // A list without a trailing newline gets one, so its last line is the empty one that finishes.
        string localFileTxt = localWWw.text.TrimEnd('\n') + "\n";
        string[] lines = localFileTxt.Split('\n');//切割下载下来的files.txt
        Debug.Log("lines.Length:" + lines.Length);
        for (int i = 0; i < lines.Length; i++)
        { //读取每一行的内容
            if (string.IsNullOrEmpty(lines[i]))
            {
                Debug.Log("line==null:i:" + i);
                ShowRate(i,lines.Length);
                if (i == lines.Length - 1)
                {
                    // files.txt is replaced only after the whole list has been walked, so an
                    // interrupted update leaves the old list and the next run does not take the
                    // matching-hash shortcut.
                    FileStream localFile = File.Create(successPath + "/files.txt");
                    localFile.Write(localbytes, 0, localbytes.Length);
                    localFile.Flush();
                    localFile.Close();
                    CancelInvoke("StopStartUpdateHotData");
                    Debug.Log("更新完成，可以开始游戏了！");
                    LogUtil.debug("~~~~~~~~~~main_8:资源全部下载完 ");
                    Dispatcher.dispatchEvent(EventName.InitResourseConfig);
                    localWWw.Dispose();
                    yield return new WaitForSeconds(0.3f);
                    isOverUpdateAB = true;
                    yield break;
                }
                continue;
            }    //判断是否空行
            string[] keyValue = lines[i].Split('|');
            string fileName = keyValue[0];
            string destinationPath = successPath + "/" + fileName;
            destinationPath = destinationPath.Trim();
            // Entries whose resolved path falls outside successPath, for example through ".."
            // segments, are skipped rather than written.
            if (!IsUnderFolder(successPath, destinationPath))
            {
                LogUtil.debug("~~~~~~~~~~main_35:文件路径不在资源目录内，跳过：" + fileName);
                continue;
            }
            if(!File.Exists(destinationPath)){
                //返回字符串中指定路径的目录信息。
                LogUtil.debug("~~~~~~~~~~main_3:目录不存在 开始下载 文件名：" + fileName);
                string directoryName = Path.GetDirectoryName(destinationPath);
                Directory.CreateDirectory(directoryName);
                string onlineSourcePath = GameContext.baseAssetURL + fileName;
                LogUtil.debug("~~~~~~~~~~main_33:文件下载路径：" + onlineSourcePath);
                // The previous WWW, starting with the one holding the list, is disposed before the
                // variable is reused for the file download.
                localWWw.Dispose();
                localWWw = new WWW(onlineSourcePath);
                yield return localWWw;
                // A failed download abandons the rest of the list; DownloadErrorFunc decides
                // whether and when the coroutine restarts.
                if(localWWw.error != null){
                    DownloadErrorFunc(localWWw.error);
                    yield break;
                }
                File.WriteAllBytes(destinationPath,localWWw.bytes);
                LogUtil.debug("~~~~~~~~~~main_4:该文件下载完成 写入本地 文件名：" + fileName);
                ShowRate(i,lines.Length);
                if(i == lines.Length-1){
                    FileStream localFile = File.Create(successPath + "/files.txt");
                    localFile.Write(localbytes, 0, localbytes.Length);
                    localFile.Flush();  
                    localFile.Close();
                    CancelInvoke("StopStartUpdateHotData");//其实不用关掉定时器，因为已经是最后更新了
                    Debug.Log("更新完成，可以开始游戏了！");
                    LogUtil.debug("更新完成，可以开始游戏了！");
                    Dispatcher.dispatchEvent(EventName.InitResourseConfig);
                    localWWw.Dispose();
                    yield return new WaitForSeconds(0.3f);
                    isOverUpdateAB = true;
                    yield break;
                }
                continue;
            }
            // The second field of the entry is the expected MD5, compared with the lowercase hex
            // hash of the file on disk.
            string onlineMd5 = keyValue[1];
            string localMd5 = getFileMd5(destinationPath);
            if(onlineMd5 == localMd5){
                continue;
            }
            // The stale file is removed first, so if the download fails and the coroutine
            // restarts, the entry counts as missing and is fetched again.
            File.Delete(destinationPath);
            string onlineSourcePath1 = GameContext.baseAssetURL + fileName;
            localWWw.Dispose();
            localWWw = new WWW(onlineSourcePath1);
            LogUtil.debug("~~~~~~~~~~main_34:文件存在下载路径：" + onlineSourcePath1);
            yield return localWWw;
            if(localWWw.error != null){
                DownloadErrorFunc(localWWw.error);
                yield break;
            }
            File.WriteAllBytes(destinationPath,localWWw.bytes);
            LogUtil.debug("~~~~~~~~~~main_7:该文件MD5值不一样下载完成 写入本地 文件名：" + fileName);
            ShowRate(i,lines.Length);
            if(i == lines.Length-1){
                FileStream localFile = File.Create(successPath + "/files.txt");
                localFile.Write(localbytes, 0, localbytes.Length);
                localFile.Flush();  
                localFile.Close();
                Debug.Log("更新完成，可以开始游戏了！");
                CancelInvoke("StopStartUpdateHotData");//其实不用关掉定时器，因为已经是最后更新了
                LogUtil.debug("更新完成，可以开始游戏了！");
                Dispatcher.dispatchEvent(EventName.InitResourseConfig);
                localWWw.Dispose();
                yield return new WaitForSeconds(0.3f);
                isOverUpdateAB = true;
                yield break;
            }
        }
    }

    /// <summary>
    /// 拷贝资源的进度值
    /// </summary>
    /// <param name="i"></param>
    /// <param name="Length"></param>
    void ShowCopyRate(int i,int Length){
        // With i = 0 and Length = 3, rate is 33.333…, the string is cut one digit after the point
        // to "33.3", and filValue becomes 0.333; with i = 2 the rate "100" has no point and is
        // used whole.
        double temp = (double)(i + 1);
        double rate = temp / Length*100f;
        string str = rate.ToString(); int index = str.IndexOf(".");
        string rateStr = string.Empty;
        if (index == -1){
            rateStr = str;
        }else{
            rateStr = str.Substring(0, index + 2);
        }
        // The bar gets the truncated value, so the fill and the label always show the same
        // percentage.
        filValue = (float.Parse(rateStr)/100f);
        BarLabel.text = "正在解压资源..." + rateStr + "%";
        Debug.Log("i:" + i);
    }

    /// <summary>
    /// 资源更新进度值
    /// </summary>
    /// <param name="i">当前资源编号index</param>
    /// <param name="Length">资源总数</param>
    void ShowRate(int i,int Length){
        double temp = (double)(i + 1);
        double rate = temp / Length*100f;
        string str = rate.ToString(); int index = str.IndexOf(".");
        string rateStr = string.Empty;
        if (index == -1){
            rateStr = str;
        }else{
            rateStr = str.Substring(0, index + 2);
        }
        filValue = (float.Parse(rateStr)/100f);
        BarLabel.text = "正在下载资源..." + rateStr + "%";
        // Reaching 100% replaces the percentage with the loading-config text while
        // InitResourseConfig is being handled.
        if(rate >= 100){
            BarLabel.text = "正在加载配置...";
        }
        Debug.Log("i:" + i);
    }

    /// <summary>
    /// Uses the same marker formula as loadProgress, applied every frame from whatever filValue the
    /// copy and update steps last set.
    /// </summary>
    void DrawAnimation(){
        FillImage.fillAmount = filValue;
        float temp2 = (int)(FillImage.preferredWidth * filValue) - (FillImage.preferredWidth / 2);
        loadingPoint.localPosition = new Vector3(temp2, 0, 0);
    }

    /// <summary>
    /// 判断路径是否位于指定目录之内
    /// </summary>
    private static bool IsUnderFolder(string folder, string path)
    {
        // The root gets exactly one trailing separator, so a folder /data/res accepts
        // /data/res/a.ab but rejects /data/resX/a.ab, and the ordinal comparison keeps the match
        // exact.
        string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(path);
        return full.StartsWith(root, StringComparison.Ordinal);
    }

    /// <summary>
    /// 生成本地文件的MD5值
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    static string getFileMd5(string filePath)
    {
        // FileMode.Open throws when the file is missing.
        using (FileStream file = new FileStream(filePath, FileMode.Open))
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(file);
            file.Close();
            StringBuilder sb = new StringBuilder();
            for (int j = 0; j < retVal.Length; j++)
            {
                // Each byte becomes two lowercase hex digits, giving a 32-character string that is
                // compared as-is with list values and with other file hashes.
                sb.Append(retVal[j].ToString("x2"));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// 下载错误的消息提示
    /// </summary>
    /// <param name="errorStr"></param>
    void DownloadErrorFunc(string errorStr,int localOrNet = 1)
    {

        // localOrNet 1, the default, marks a network failure and triggers a retry; 0 marks a local
        // copy failure and only shows the message.
        if(localOrNet == 1){
            // When CommonTool.GetInterChect() is true, the error text is shown and a single
            // restart of the update coroutine is scheduled three seconds later.
            if (CommonTool.GetInterChect())
            {
                LogUtil.debug("~~~~~~~~~~main:有网下载资源错误："+errorStr);
                BarLabel.text = errorStr;
                CancelInvoke("StopStartUpdateHotData");
                Invoke("StopStartUpdateHotData", 3);
            }
            else
            {
                // Stopping by name works because the update coroutine is always started with its
                // string name, and that is the only way StopCoroutine(string) can find it.
                StopCoroutine("CheckUpdateHotData");//这个代表停止的是上次启动的协成
                Debug.Log("当前没有");
                BarLabel.text = "当前没有网络!";
                CancelInvoke("StopStartUpdateHotData");
                // Retries every three seconds; each retry restarts CheckUpdateHotData, which
                // cancels this timer at its start, and a further failure sets it again.
                InvokeRepeating("StopStartUpdateHotData", 3, 3);//开始不断监测是否有网，除非有网才能进行加载
            }
        }else if(localOrNet == 0){
            //本地出错啦
            BarLabel.text = errorStr;
        }
    }
    /// <summary>
    /// 停止 CheckUpdateHotData 协成，然后重新开始
    /// </summary>
    void StopStartUpdateHotData()
    {
        Debug.Log("-----------------------DownloadRep");
        // Stopping before starting ensures only one update coroutine runs, even when a retry fires
        // while the previous attempt is still waiting on a download.
        StopCoroutine("CheckUpdateHotData");//这个代表停止的是上次启动的协成
        //重新启动协成
        StartCoroutine("CheckUpdateHotData");

    }

    /// <summary>
    /// Half a second after starting it checks reachability; while the network is unreachable it
    /// shows a popup whose callback queding2 runs this check again, so the prompt keeps returning
    /// until a network is available.
    /// </summary>
    public IEnumerator queding()
    {
        yield return new WaitForSeconds(0.5f);
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GameController.popwin.ShowProgram1("当前网络不可用，请检查手机设置是否打开WIFI或移动网络!", queding2);
        }
    }
    public void queding2()
    {
        StartCoroutine(queding());
    }

}
