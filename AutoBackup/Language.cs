/*
 * Holds the program's user-facing text in ten languages and translates it. Each language is a
 * fixed array of labels in which the position, not the text, ties a message to its translations.
 * LanguageSet.Init wraps each array in a Language object and adds them to LabelSet in the same
 * order as the LANGUAGE_NAME_* constants and the strLanguageName codes. A caller runs Init first.
 * It then either finds a Korean label's position with Exist or Language.Search, or asks
 * SearchLabel to translate a Korean label or a position into the language whose short code it
 * passes. GetName and SearchName help turn a culture name into one of the stored short codes and
 * check it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace AutoBackup
{
    /// <summary>
    /// Descriptive data about one language, held by a Language. The constructor starts every field
    /// at 0 or an empty string, so an entry that was never initialised holds no null.
    /// </summary>
    public class LanguageInfo
    {
        /// <summary>
        /// Numeric language id; LanguageSet.Init fills it from a LANGUAGE_LCID value.
        /// </summary>
        public int LCID;
        /// <summary>
        /// Short code such as "en" or "zh_CHT". SearchLabel compares it exactly and
        /// case-sensitively with the requested code to pick the target language.
        /// </summary>
        public string strName;
        public string strDisplayName;
        public string strNativeName;
        public string strEnglishName;

        public LanguageInfo()
        {
            LCID = 0;
            strName = "";
            strDisplayName = "";
            strNativeName = "";
            strEnglishName = "";
        }
    }
    /// <summary>
    /// One language's label list together with its LanguageInfo. Positions in strLabelList are the
    /// shared key: the entry at position n in every language is the translation of the same
    /// message.
    /// </summary>
    public class Language
    {
        /// <summary>
        /// Returned by Search when the text is not in the list. SearchLabel(int, ...) treats the
        /// same value as "no label" and returns an empty string.
        /// </summary>
        public const int LANGUAGE_SEARCH_FAIL = -1;
        public LanguageInfo LangInfo;
        /// <summary>
        /// Public and mutable; inserting or removing an entry shifts the later positions out of
        /// line with every other language.
        /// </summary>
        public List<string> strLabelList;
        public Language()
        {
            // Both members are created here, so Init can append at once. Length and Search also
            // work on a Language that was never initialised, returning 0 and -1.
            LangInfo = new LanguageInfo();
            strLabelList = new List<string>();
        }

        /// <summary>
        /// Records the five descriptive values and copies strList into strLabelList in order. It
        /// appends rather than replaces, so calling it twice on one object doubles the list, for
        /// example from 40 labels to 80. Search then still returns the position in the first copy.
        /// </summary>
        public void Init(string[] strList, int LCID, string Name, string DisplayName, string NativeName, string EnglishName)
        {
            LangInfo.LCID = LCID;
            LangInfo.strName = Name;
            LangInfo.strNativeName = NativeName;
            LangInfo.strDisplayName = DisplayName;
            LangInfo.strEnglishName = EnglishName;


            foreach (string label in strList)
            {
                strLabelList.Add(label);
            }

        }

        /// <summary>
        /// Number of labels, 40 for every table in LanguageSet; an index is valid only if it is
        /// below this value.
        /// </summary>
        public int Length()
        {
            return strLabelList.Count;
        }

        /// <summary>
        /// Scans the list for the first label equal to strSearch and returns its zero-based
        /// position, or LANGUAGE_SEARCH_FAIL. String == compares ordinally and case-sensitively, so
        /// leading spaces in labels such as "   Cancel" must match exactly.
        /// </summary>
        public int Search(string strSearch)
        {
            int index = 0;
            // index counts the labels already passed; on a match the loop breaks while index still
            // points at that label.
            foreach (string label in strLabelList)
            {
                if (label == strSearch)
                {
                    break;
                }
                index++;
            }
            // Without a match the loop runs to the end and leaves index equal to Count: with 40
            // labels it ends at 40, which becomes -1. An empty list gives 0 >= 0, also -1. A null
            // strSearch equals none of the stored non-null labels, so it fails the same way.
            if (index >= strLabelList.Count)
            {
                index = LANGUAGE_SEARCH_FAIL;
            }
            return index;
        }
    }

    /// <summary>
    /// Owns the per-language string tables and the loaded Language list, and translates labels
    /// between them. Every table must keep the same length and order. A message added at position
    /// 40 must be added at position 40 in all ten arrays; otherwise SearchLabel returns the wrong
    /// text, or the list indexer throws for the shorter table.
    /// </summary>
    public class LanguageSet
    {
        /// <summary>
        /// Source table: Exist and SearchLabel(string, ...) search only this list to find a
        /// position. It has 40 entries, 0 through 39, as the trailing comments mark. If two entries
        /// were equal, Search would always return the first of them.
        /// </summary>
        private string[] strKoreanSet =
        {
            //AtcpClient
            "카메라와 연결되었습니다.",                 //  0
            "파일 수신을 준비 중입니다.",                //  1
            "백업 후 PC 종료",                         //  2
            "파일 수신 중입니다.",                       //  3
            "백업이 완료되었습니다.",                    //  4
            "30초 후에 PC를 종료합니다.",                //  5
            "   지금 종료",                             //  6
            "    종료하지 않음",                         //  7
            "저장 위치 선택",                            //  8
            "PC에 자동 저장되는 파일의 폴더를",            //  9
            "선택해 주세요.",                             // 10
            "저장 폴더",                                //11
            "  Ok",                                   //12
            "   Cancel",                               //13
            "  확인",                                  //14

            //PTPObjectInfoDataset
            "백업이 취소되었습니다.",                     //15

            //AutoBackupConfig
            "자동 백업 파일을 다음 폴더에 저장합니다.",     //16
            "저장 위치 변경",                            //17
            "저장 폴더 열기",                            //18
            "  폴더 열기",                              //19
            "종료",                                   //20

            //CheckClosed
            "네트워크 연결이 해제되었습니다.",              //21

            //AutoBackupApp
            "PC Auto Backup이 실행 중입니다.",            //22
            "비정상 종료되었습니다.",                      //23
            "USB 접근 오류 발생",                         //24
            "대상 파일 접근 오류 발생",                    //25

            //AutoBackupConfig
            "서버 정보를 저장하였습니다.",                 //26
            "설정 파일 로딩중입니다.",                     //27
            "올바른 폴더를 선택하세요.",                   //28
            "서버 이름 설정",                             //29
            "PC Auto Backup을 수행할 서버 이름을",         //30
            "입력하세요.",                                //31
            "서버 이름",                                 //32
            "서버 이름을 입력하세요.",                    //33
            "자동 저장 폴더 변경을 위한 관리자 권한이 필요합니다.",             // 34
            "아래 지침을 따라 실행하시기 바랍니다.",             // 35
            "1. 제어판 ▶ 사용자 계정 ▶ 사용자 계정 컨트롤 설정 에서 컴퓨터 변경 내용에 대한 알림 조건을 '알리지 않음' 으로 변경 후 재부팅합니다.",   // 36
            "2. 프로그램을 사용하지 않을때는 보안을 위해 사용자 계정 컨트롤을 항상알림으로 재변경 바랍니다.",             // 37
            "자동 저장 기능을 사용하기 위해서는 PC 정보를 메모리 카드에 저장해야 합니다.",            // 38
            "해당 기기의 메모리 카드를 PC에 직접 삽입하세요.",             // 39

        };

        /// <summary>
        /// Translations aligned by position with the Korean table; entry n here is returned when
        /// the Korean label at n is translated to "en". Spacing inside entries, such as leading
        /// blanks, is returned exactly as stored.
        /// </summary>
        private string[] strEnglishSet =
        {
            //AtcpClient
            "Connected to camera.",                 //   0
            "Preparing to receive file...",         //   1
            "Shut down PC after backup",            //   2
            "Receiving file...",                    //   3
            "Backup complete",                      //   4
            "PC will shut down in 30 seconds",      //   5
            "End now",                            //   6
            "Cancel",                              //   7
            "Select the location to back up to",   //   8
            "Select a folder for the PC Auto Backup", //9
            "file",                                //   10
            "Backup folder",                       //   11
            "  Ok",                                  //   12
            "   Cancel",                            //   13
            "  Ok",                                   //   14

            //PTPObjectInfoDataset
            "Backup canceled.",                    //   15

            //AutoBackupConfig
            "Save auto backup file in the folder below",        //16
            "Change backup location",           //  17
            "Open backup location",             //  18
            "  Open folder",                    //  19
            "End",                             //  20

            //CheckClosed
            "Network disconnected",                 //  21

            //AutoBackupApp
            "PC auto backup is running...",         //  22
            "Ended abnormally.",                    // 23
            "USB access error occurred.",           // 24
            "Target file access error occurred.",   //25

            //AutoBackupConfig
            "Server information saved.",            // 26
            "설정 파일 로딩중입니다.",                    //27
            "Select the correct folder.",         //28
            "Setting a server name",              //29
            "Enter the new server name where PC Auto", //30
             "Backup will run.",                  //31
             "Server Name",                      // 32
             "Enter the server name.",           //33
             "You must have Administrator privileges to change the Auto Backup folder.", // 34
             "Follow the steps below:",                         // 35
             "1. Go to Control Panel > User Accounts > User Account Control. Set the option to Never notify, and then restart your computer. ", // 36
             "2. When you are not using the program, set the option to Always notify for security.",                     // 37
             "To use the Auto Backup feature, you must store the PC information to the memory card.",                       // 38
             "Insert the memory card directly to the PC.",                                                                 // 39
        };

        /// <summary>
        /// Aligned to the same 40 positions. Entries such as position 22 contain a carriage return
        /// and line feed, so the returned text holds a line break.
        /// </summary>
        private string[] strFrenchSet =
        {
            //AtcpClient 
            "Connecté à l'appareil photo.",             //0
            "Préparation pour réception du fichier...", //1
            "Eteindre PC après sauvegarde",             //2
            "Réception du fichier...",                  //3
            "Sauvegarde effectuée",                     //4
            "Mise hors tension du PC dans 30 s",        //5
            "     Fin maintenant",                      //6
            "Annuler",                                  //7
            "Emplacement de la sauvegarde :",           //8
            "Sélectionnez un dossier pour le fichier",  //9
            "PC Auto Backup",                           //10
            "Dossier de sauvegarde",                    //11
            "  Ok",                                     //12
            "    Annuler",                              //13
            "  Ok",                                     //14

            //PTPObjectInfoDataset
            "Sauvegarde annulée.", //15

            //AutoBackupConfig
            "Sauvegarder fichier de sauveg. dans dossier cidessous", //16
            "Changer l'emplacement de sauvegarde", //17
            "Open backup location", //18
            "  Open folder", //19
            "Fin", //20

            //CheckClosed
            "Réseau déconnecté", //21

            "Sauvegarde Auto PC est en\r\ncours d'exécution...", //22
            "Fin anormale", //23
            "Erreur accès USB", //24
            "Erreur accès fichier cible", //25

            //AutoBackupConfig
            "Infos serveur enregistrées.", //26
            "설정 파일 로딩중입니다.", //27
            "Sélectionnez dossier correct.", //28
            "Attribution nom serveur", //29
            "Entrez le nom du serveur à partir duquel", //30
            "PC Sauvegarde automatique s'exécutera.", //31
            "Nom serveur", //32
            "Entrer le nom du serveur.", //33
             "Vous devez disposer des droits d'Administrateur pour modifier le dossier Sauvegarde automatique.", // 34
             "Suivez les étapes ci-dessous :",                         // 35
             "1. Sélectionnez Panneau de configuration > Comptes d'utilisateur > Contrôle de compte d'utilisateur. Activez l'option Ne jamais me prévenir, puis redémarrez l'ordinateur. ", // 36
             "2. Lorsque vous n'utilisez pas l'application, activez l'option Toujours me prévenir pour plus de sécurité.",                     // 37
             "Pour utiliser la fonction de sauvegarde automatique, vous devez stocker les informations PC sur la carte mémoire.",                       // 38
             "Insérez la carte mémoire directement dans l'ordinateur.",                                                                 // 39
        };

        /// <summary>
        /// Same 40-position layout. In the English table positions 9 and 10 carry one sentence
        /// split in two; here the whole sentence sits at 9 and position 10 is an empty string.
        /// </summary>
        private string[] strGermanSet =
        {
            //AtcpClient
            "Mit Kamera verbunden.",   //0
            "Empfangen vorbereitet...",  //1
            "PC nach Backup abschalten", //2
            "Dateiempfang...", //3
            "Backup komplett", //4
            "PC schaltet sich in 30 s ab", //5
            "  Jetzt abs.", //6
            "  Abbrechen", //7
            "Speicherort für Backup wählen", //8
            "Ordner für PC-Auto-Backup wählen", //9
            "", //10
            "Backupordner", //11
            "  Ok", //12
            "       Abbrechen", //13
            "  Ok", //14

            //PTPObjectInfoDataset
            "Backup abgebr.", //15

            //AutoBackupConfig
            "Backup-Datei in folg. Ordner speichern", //16
            "Ort für Backup ändern", //17
            "Open backup location", //18
            "  Open folder", //19
            "Ende", //20

            //CheckClosed
            "Netzw.-Verb. getrennt", //21

            "PC-Auto-Backup läuft...", //22
            "Abnormal beendet.", //23
            "USB-Zugriffsfehler aufgetr.", //24
            "Fehler bei Zieldateizugriff aufgetr.", //25

            //AutoBackupConfig
            "Serverinfo gespeichert.", //26
            "설정 파일 로딩중입니다.", //27
            "Richtigen Ordner wählen.", //28
            "Servername einstellen", //29
            "Neuen Name des Servers eingeben, wo", //30
            "PC-Auto-Backup läuft.", //31
            "Servername", //32
            "Servernamen eingeben.", //33
             "Sie müssen über Administratorrechte verfügen, um den Auto-Backup-Ordner ändern zu können.", // 34
             "Befolgen Sie die nachstehenden Anweisungen:",                         // 35
             "1. Navigieren Sie zu Systemsteuerung > Benutzerkonten > Benutzerkontensteuerung. Legen Sie fest, dass Sie nicht benachrichtigt werden möchten und starten Sie den Computer anschließend neu. ", // 36
             "2. Stellen Sie die Benachrichtigung zur Sicherheit ein, wenn Sie das Programm nicht verwenden.",                     // 37
             "Die PC-Informationen müssen auf der Speicherkarte gespeichert sein, damit Sie die automatische Backup-Funktion verwenden können.",                       // 38
             "Setzen Sie die Speicherkarte direkt in den PC ein.",                                                                 // 39
        };

        /// <summary>
        /// Same layout. Positions 2 and 22 embed \r\n, so the text returned for them contains a
        /// line break.
        /// </summary>
        private string[] strSpanishSet =
        {
            //AtcpClient
            "Conectado a cámara.", //0
            "Preparando para recibir archivo...", //1
            "Apagar PC después de copia de\r\nseguridad", //2
            "Recibiendo archivo...", //3
            "Copia de seguridad completada", //4
            "El PC se apagará en 30 segundos", //5
            "      Finalizar ahora", //6
            "  Cancelar", //7
            "Seleccione una ubicación para hacer copia de seguridad", //8
            "Seleccione una carpeta para archivo de", //9
            "copia de seguridad auto. de PC", //10
            "Carpeta Copia de seguridad", //11
            "  Ok", //12
            "      Cancelar", //13
            "  Ok", //14

            //PTPObjectInfoDataset
            "Copia de seguridad cancelada.", //15

            //AutoBackupConfig
            "Guardar archivo de copia de seguridad auto. en la carpeta siguiente", //16
            "Cambiar ubicación de copia de seguridad", //17
            "Open backup location", //18
            "  Open folder", //19
            "Finalizar", //20

            //CheckClosed
            "Red desconectada", //21

            //AutoBackupApp
            "Ejecutando copia de seguridad\r\nauto. de PC.", //22
            "Finalizado anormalmente.", //23
            "Error acceso USB.", //24
            "Error acceso archivo destino.", //25

            //AutoBackupConfig
            "Info. servidor guardada.", //26
            "설정 파일 로딩중입니다.", //27
            "Seleccione la carpeta correcta.", //28
            "Ajuste de nombre de servidor", //29
            "Introduzca el nombre del nuevo servidor donde se", //30
            "ejecutará Copia de seguridad automática de PC.", //31
            "Nombre del servidor", //32
            "Indique el nombre del servidor.", //33
             "Deberá tener privilegios de administrador para cambiar la carpeta de copia. seg. autom.", // 34
             "Siga los pasos a continuación:",                         // 35
             "1. Vaya al panel de control > Cuentas de usuario > Control de cuentas de usuario. Defina la opción para no recibir notificaciones, y reinicie el ordenador. ", // 36
             "2. Cuando no esté utilizando el programa, defina la opción para recibir notificaciones por seguridad.",                     // 37
             "Para utilizar la función de copia de seguridad automática, deberá almacenar la información del PC en la tarjeta de memoria.",                       // 38
             "Inserte la tarjeta de memoria directamente en el PC.",                                                                 // 39
        };

        private string[] strItalianSet =
        {
            //AtcpClient
            "Collegato a fotocamera", //0
            "Preparazione ricez. file...", //1
            "Spegni PC dopo backup", //2
            "Ricezione file...", //3
            "Backup completo", //4
            "Spegnimento PC in 30 sec", //5
            "    Termina ora", //6
            "Annulla", //7
            "Seleziona posizione backup", //8
            "Seleziona cartella file backup auto PC", //9
            "", //10
            "Cartella backup", //11
            "  Ok", //12
            "     Annulla", //13
            "  Ok", //14

            //PTPObjectInfoDataset
            "Backup cancellato.", //15

            //AutoBackupConfig
            "Salva file backup auto in cartella sotto", //16
            "Cambia posiz. backup", //17
            "Open backup location", //18
            "  Open folder", //19
            "Termina", //20

            //CheckClosed
            "Rete scollegata", //21

            //AutoBackupApp
            "Backup auto PC in esecuzione...", //22
            "Chiuso in modo anomalo.", //23
            "Errore accesso USB.", //24
            "Errore accesso file target.", //25

            //AutoBackupConfig
            "Informazioni server salvate.", //26
            "설정 파일 로딩중입니다.", //27
            "Selezione cartella corretta.", //28
            "Impostaz. nome server", //29
            "Inserire il nuovo nome server all'avvio di", //30
            "Backup auto PC.", //31
            "Nome server", //32
            "Inserisci nome server.", //33
             "Dovete avere i diritti di amministratore per modificare la cartella Backup automatico.",  // 34
             "Attenetevi alla seguente procedura:",                         // 35
             "1. Andate su Pannello di controllo > Account utente > Controllo account utente. Impostate l\u2019opzione su Non notificare mai, quindi riavviate il PC. ", // 36
             "2. Quando non utilizzate il programma, impostate l\u2019opzione su Notifica sempre, per motivi di sicurezza.",                     // 37
             "Per utilizzare la funzione Backup automatico dovete memorizzare le informazioni del PC sulla scheda di memoria.",                      // 38
             "Inserite la scheda di memoria direttamente nel PC.",                                                                               // 39
        };

        /// <summary>
        /// Same layout. Positions 10 and 31 are empty because the sentences split across 9-10 and
        /// 30-31 in other tables are kept whole at 9 and 30.
        /// </summary>
        private string[] strSChineseSet =
        {         
            //AtcpClient
            "已连接至相机。", //0
            "正在准备接收文件...", //1
            "备份后PC关闭", //2
            "正在接收文件...", //3
            "完成备份。", //4
            "PC将在30秒后关闭。", //5
            "现在结束", //6
            "取消", //7
            "选择备份位置", //8
            "选择PC自动备份文件的文件夹。", //9
            "", //10
            "备份文件夹", //11
            "  Ok", //12
            "   取消", //13
            "  Ok", //14

            //PTPObjectInfoDataset
            "备份取消。", //15

            //AutoBackupConfig
            "在下面的文件夹中保存自动备份文件。", //16
            "改变备份位置", //17
            "Open backup location", //18
            "  Open folder", //19
            "结束", //20

            //CheckClosed
            "网络已断开。", //21

            //AutoBackupApp
            "PC自动备份运行中...", //22
            "非正常中断。", //23
            "USB 连接发生错误。", //24
            "目标文件连接发生错误", //25

            //AutoBackupConfig
            "服务器信息已保存。", //26
            "설정 파일 로딩중입니다.", //27
            "选择正确的文件夹。", //28
            "设置一个服务器名称", //29
            "输入执行 PC 自动备份的新的服务器名称。", //30
            "", //31
            "服务器名称", //32
            "输入服务器名称。", //33
             "要更改自动备份文件夹，您必须有管理员权限。", // 34
             "按照下列步骤操作：",                         // 35
             "1.进入控制面板>用户账户>用户账户控制。设置不再提示选项，然后重启电脑。", // 36
             "2.当您未使用此程序时，为了安全请设置始终提示选项。",                     // 37
             "要使用自动备份功能，必须将 PC 信息存储到存储卡。",                       // 38
             "直接将存储卡插入到 PC。",                                                                 // 39
        };

        /// <summary>
        /// Same layout as the simplified Chinese table, including the empty positions 10 and 31.
        /// </summary>
        private string[] strTChineseSet =
        {         
             //AtcpClient
            "已連線至相機。", //0
            "正在準備接收檔案...", //1
            "備份後關閉電腦", //2
            "正在接收檔案...", //3
            "備份已完成", //4
            "電腦將在 30 秒後關機", //5
            "立即結束", //6
            "取消", //7
            "選擇備份目標位置", //8
            "選擇儲存電腦自動備份檔案的資料夾", //9
            "", //10
            "備份資料夾", //11
            "  Ok", //12
            "   取消", //13
            "  Ok", //14

            //PTPObjectInfoDataset
            "備份已取消。", //15

            //AutoBackupConfig
            "在下面的資料夾中儲存自動備份檔案", //16
            "變更備份位置", //17
            "Open backup location", //18
            "  Open folder", //19
            "結束", //20

            //CheckClosed
            "網路已中斷連線", //21

            //AutoBackupApp
            "正在執行電腦自動備份...", //22
            "異常結束。", //23
            "發生 USB 存取錯誤。", //24
            "發生目標檔案存取錯誤。", //25

            //AutoBackupConfig
            "已儲存伺服器資訊。", //26
            "설정 파일 로딩중입니다.", //27
            "請選擇正確的資料夾。", //28
            "設定伺服器名稱", //29
            "請輸入要執行電腦自動備份的新伺服器名稱。", //30
            "", //31
            "伺服器名稱", //32
            "輸入伺服器名稱。", //33
             "必須擁有系統管理員權限才能變更自動備份資料夾。", // 34
             "按照下列步驟執行操作：",                         // 35
             "1. 轉至「控制台」 > 「使用者帳戶」 > 「使用者帳戶控制」。將選項設定為「不要通知」，然後重啟電腦。 ", // 36
             "2. 不在使用該程式時，將選項設定為「一律通知」以確保安全。",                     // 37
             "要使用自動備份功能，必須將電腦資訊儲存至記憶卡。",                                 // 38
             "將記憶卡直接插入電腦。",                                                            // 39

        };

        private string[] strJapaneseSet =
        {
            //AtcpClient
            "カメラに接続しました",                    // 0
            "ファイル受信の準備をしています...",           // 1
            "バックアップ後にPCをシャットダウン",           // 2
            "ファイルを受信しています...",                 // 3
            "バックアップ完了",                         // 4
            "後30秒でPCがシャットダウンします",            // 5
            "   今すぐ終了",                            // 6
            "   キャンセル",                            // 7
            "バックアップする場所を選択します",             // 8
            "PCの自動バックアップファイルのため",           // 9
            "のフォルダを選択します",                      // 10
            "バックアップフォルダ",                       // 11
            "  Ok",                                  // 12
            "     キャンセル",                          // 13
            "  Ok",                                  // 14

            //PTPObjectInfoDataset
            "バックアップはキャンセルされました。",           // 15

            //AutoBackupConfig
            "以下のフォルダに自動バックアップファイルを保存",   // 16
            "バックアップの場所の変更",                     // 17
            "Open backup location",                     // 18
            "  Open folder",                      // 19
            "終了",                                  // 20

            //CheckClosed
            "ネットワークが接続されていません",               // 21

            //AutoBackupApp
            "PCの自動バックアップが実\r\n行中です...",         // 22
            "以上終了しました。",                              // 23
            "USBアクセスエラーが発生しました。",                // 24
            "ターゲットファイルのアクセス\r\nエラーが発生しました。", // 25

            //AutoBackupConfig
            "サーバー情報が保存されました。",                  // 26
            "설정 파일 로딩중입니다.",                       // 27
            "正しいフォルダを選択してください。",               // 28
            "サーバー名の設定",                            // 29
            "PCの自動バックアップが実行される新し",              // 30
            "いサーバー名を入力します。",                      // 31
            "サーバー名",                                 // 32
            "サーバ名を入力します。",                           // 33
             "自動バックアップフォルダを変更するには管理者特権が必要です。", // 34
             "以下の手順に従ってください：",                         // 35
             "1. コントロールパネル > ユーザーアカウント\u3000> ユーザーアカウント管理へアクセスしてください。オプションを「決して通知しない」に設定して、そしてコンピュータを再起動してください。 ", // 36
             "2. プログラムを使用していない時に、セキュリティのために、オプションを「常に通知する」に設定します。",                     // 37
             "オートバックアップ機能を利用するには、メモリーカードにPC情報を保存する必要があります。",                       // 38
             "メモリーカードを直接にPCに差し込んでください。",                                                                 // 39

        };

        /// <summary>
        /// Last table that Init loads; it has the same 40 positions.
        /// </summary>
        private string[] strRussianSet =
        {
           //AtcpClient
            "Соединение с камерой установлено. ", //0
            "Подготовка к получению файла...", //1
            "Выключить ПК после\r\nкопирования", //2
            "Получение файла...", //3
            "Копирование завершено", //4
            "ПК выключится через 30 секунд", //5
            "      Завершить сейчас", //6
            "Отмена", //7
            "Выберите место сохранения", //8
            "Выб. папку для файла", //9
            "автокопирования на ПК", //10
            "Папка автокопирования", //11
            "  Ok", //12
            "     Отмена", //13
            "  Ok", //14

            //PTPObjectInfoDataset
            "Автокопирование отменено.", //15

            //AutoBackupConfig
            "Сохр. скопир. файлы в следующую папку", //16
            "Изменить путь для автокопирования", //17
            "Open backup location", //18
            "  Open folder", //19
            "Готово", //20

            //CheckClosed
            "Обрыв связи", //21

            //AutoBackupApp
            "Производится автокоп.\r\nснимков на ПК...", //22
            "Авар. завершение работы.", //23
            "Произошла ошибка доступа к USB.", //24
            "Произошла ошибка доступа к файлу.", //25

             //AutoBackupConfig
            "Информация сервера\r\nсохранена.", //26
            "설정 파일 로딩중입니다.", //27
            "Выберите правильную папку.", //28
            "Установка имени сервера", //29
            "Введите новое имя сервера, на котором будет", //30
            "производиться Автокопирование снимков на ПК.", //31
            "Имя сервера", //32
            "Введите имя сервера.", //33
             "Для изменения папки автоматического резервного копирования необходимы права администратора.", // 34
             "Выполните следующие действия.",                         // 35
             "1. Выберите пункт 'Панель управления > Учетные записи пользователей > Контроль учетных записей'. Выберите вариант 'Никогда не уведомлять' и перезагрузите компьютер. ", // 36
             "2. Если программа не используется, в целях обеспечения безопасности установите ползунок на значение 'Всегда уведомлять'.",                     // 37
             "Для использования функции автокопирования необходимо сохранить на карте памяти сведения об используемом ПК.",                       // 38
             "Вставьте карту памяти в ПК.",                                                             // 39
        };

        /// <summary>
        /// Numeric ids assigned to LanguageInfo.LCID. Init uses only the ten languages with tables.
        /// The values are not contiguous, so this enum is not an index into any list.
        /// </summary>
        public enum LANGUAGE_LCID
        {
            LANGUAGE_Arabic = 1,
            LANGUAGE_Bulgarian = 2,
            LANGUAGE_Catalan = 3,
            LANGUAGE_Chinese_Simplified = 4,
            LANGUAGE_Czech = 5,
            LANGUAGE_Danish = 6,
            LANGUAGE_German = 7,
            LANGUAGE_Greek = 8,
            LANGUAGE_English = 9,
            LANGUAGE_Spanish = 10,
            LANGUAGE_Finnish = 11,
            LANGUAGE_French = 12,
            LANGUAGE_Hebrew = 13,
            LANGUAGE_Hungarian = 14,
            LANGUAGE_Icelandic = 15,
            LANGUAGE_Italian = 16,
            LANGUAGE_Japanese = 17,
            LANGUAGE_Korean = 18,
            LANGUAGE_Dutch = 19,
            LANGUAGE_Norwegian = 20,
            LANGUAGE_Polish = 21,
            LANGUAGE_Portuguese = 22,
            LANGUAGE_Romanian = 24,
            LANGUAGE_Russian = 25,
            LANGUAGE_Croatian = 26,
            LANGUAGE_Slovak = 27,
            LANGUAGE_Albanian = 28,
            LANGUAGE_Swedish = 29,
            LANGUAGE_Thai = 30,
            LANGUAGE_Turkish = 31,
            LANGUAGE_Urdu = 32,
            LANGUAGE_Indonesian = 33,
            LANGUAGE_Ukrainian = 34,
            LANGUAGE_Belarusian = 35,
            LANGUAGE_Slovenian = 36,
            LANGUAGE_Estonian = 37,
            LANGUAGE_Latvian = 38,
            LANGUAGE_Lithuanian = 39,
            LANGUAGE_Persian = 41,
            LANGUAGE_Vietnamese = 42,
            LANGUAGE_Armenian = 43,
            LANGUAGE_Azeri = 44,
            LANGUAGE_Basque = 45,
            LANGUAGE_Macedonian = 47,
            LANGUAGE_Afrikaans = 54,
            LANGUAGE_Georgian = 55,
            LANGUAGE_Faroese = 56,
            LANGUAGE_Hindi = 57,
            LANGUAGE_Malay = 62,
            LANGUAGE_Kazakh = 63,
            LANGUAGE_Kyrgyz = 64,
            LANGUAGE_Kiswahili = 65,
            LANGUAGE_Uzbek = 67,
            LANGUAGE_Tatar = 68,
            LANGUAGE_Punjabi = 70,
            LANGUAGE_Gujarati = 71,
            LANGUAGE_Tamil = 73,
            LANGUAGE_Telugu = 74,
            LANGUAGE_Kannada = 75,
            LANGUAGE_Marathi = 78,
            LANGUAGE_Sanskrit = 79,
            LANGUAGE_Mongolian = 80,
            LANGUAGE_Galician = 86,
            LANGUAGE_Konkani = 87,
            LANGUAGE_Syriac = 90,
            LANGUAGE_Divehi = 101,
            LANGUAGE_Bengali = 2117,
            LANGUAGE_Chinese_Traditional = 31748,
            LANGUAGE_Serbian = 31770,
        };

        /// <summary>
        /// Names the first two positions of LabelSet, which Init fills with Korean and then
        /// English.
        /// </summary>
        public enum LANGUAGE_INDEX
        {
            KOREAN = 0, ENGLISH,
        };

        /// <summary>
        /// Positions 0 through 9, each one more than the previous. They index both strLanguageName
        /// and LabelSet, which stay aligned only because Init adds the languages in the same order.
        /// Exist and SearchLabel rely on LANGUAGE_NAME_KO being the Korean entry.
        /// </summary>
        public const int LANGUAGE_NAME_KO = 0;
        public const int LANGUAGE_NAME_EN = LANGUAGE_NAME_KO + 1;
        public const int LANGUAGE_NAME_FR = LANGUAGE_NAME_EN + 1;
        public const int LANGUAGE_NAME_DE = LANGUAGE_NAME_FR + 1;
        public const int LANGUAGE_NAME_ES = LANGUAGE_NAME_DE + 1;
        public const int LANGUAGE_NAME_IT = LANGUAGE_NAME_ES + 1;
        public const int LANGUAGE_NAME_ZH_CHS = LANGUAGE_NAME_IT + 1;
        public const int LANGUAGE_NAME_ZH_CHT = LANGUAGE_NAME_ZH_CHS + 1;
        public const int LANGUAGE_NAME_JA = LANGUAGE_NAME_ZH_CHT + 1;
        public const int LANGUAGE_NAME_RU = LANGUAGE_NAME_JA + 1;

        /// <summary>
        /// Loaded Language objects in LANGUAGE_NAME_* order. It stays empty until Init runs, and
        /// Exist and both SearchLabel overloads read it.
        /// </summary>
        public List<Language> LabelSet;

        /// <summary>
        /// Short codes that SearchLabel and SearchName match. Init copies each one into the
        /// matching Language's LangInfo.strName. The Chinese codes use an underscore, as in
        /// "zh_CHS".
        /// </summary>
        public string[] strLanguageName = { "ko", "en", "fr", "de", "es", "it", "zh_CHS", "zh_CHT", "ja", "ru" };

        public LanguageSet()
        {
            LabelSet = new List<Language>();
        }

        /// <summary>
        /// Builds the ten Language objects from the tables and appends them to LabelSet in
        /// LANGUAGE_NAME_* order, so position k of LabelSet has strName strLanguageName[k]. It must
        /// run before Exist or SearchLabel. It appends, so a second call leaves twenty entries, and
        /// lookups by code find the first ten.
        /// </summary>
        public void Init()
        {
            Language ko = new Language();
            // Korean must be added first, because Exist and SearchLabel read it as
            // LabelSet[LANGUAGE_NAME_KO].
            ko.Init(strKoreanSet, (int)LANGUAGE_LCID.LANGUAGE_Korean, strLanguageName[LANGUAGE_NAME_KO], "Korean", "한국어", "Korean");
            LabelSet.Add(ko);

            Language en = new Language();
            en.Init(strEnglishSet, (int)LANGUAGE_LCID.LANGUAGE_English, strLanguageName[LANGUAGE_NAME_EN], "English", "English", "English");
            LabelSet.Add(en);

            Language fr = new Language();
            fr.Init(strFrenchSet, (int)LANGUAGE_LCID.LANGUAGE_French, strLanguageName[LANGUAGE_NAME_FR], "French", "français", "French");
            LabelSet.Add(fr);

            Language de = new Language();
            de.Init(strGermanSet, (int)LANGUAGE_LCID.LANGUAGE_German, strLanguageName[LANGUAGE_NAME_DE], "German", "Deutsch", "German");
            LabelSet.Add(de);

            Language es = new Language();
            es.Init(strSpanishSet, (int)LANGUAGE_LCID.LANGUAGE_Spanish, strLanguageName[LANGUAGE_NAME_ES], "Spanish", "español", "Spanish");
            LabelSet.Add(es);

            Language it = new Language();
            it.Init(strItalianSet, (int)LANGUAGE_LCID.LANGUAGE_Italian, strLanguageName[LANGUAGE_NAME_IT], "Italian", "italiano", "Italian");
            LabelSet.Add(it);

            Language zh_cn = new Language();
            zh_cn.Init(strSChineseSet, (int)LANGUAGE_LCID.LANGUAGE_Chinese_Simplified, strLanguageName[LANGUAGE_NAME_ZH_CHS], "Chinese (Simplified)", "中文(简体)", "Chinese (Simplified)");
            LabelSet.Add(zh_cn);

            Language zh_tw = new Language();
            zh_tw.Init(strTChineseSet, (int)LANGUAGE_LCID.LANGUAGE_Chinese_Traditional, strLanguageName[LANGUAGE_NAME_ZH_CHT], "Chinese (Traditional)", "中文(繁體)", "Chinese (Traditional)");
            LabelSet.Add(zh_tw);

            Language ja = new Language();
            ja.Init(strJapaneseSet, (int)LANGUAGE_LCID.LANGUAGE_Japanese, strLanguageName[LANGUAGE_NAME_JA], "Japanese", "日本語", "Japanese");
            LabelSet.Add(ja);

            Language ru = new Language();
            ru.Init(strRussianSet, (int)LANGUAGE_LCID.LANGUAGE_Russian, strLanguageName[LANGUAGE_NAME_RU], "Russian", "русский", "Russian");
            LabelSet.Add(ru);

        }

        /// <summary>
        /// Returns the position of strLabel in the Korean table, or LANGUAGE_SEARCH_FAIL (-1) if it
        /// is absent. A caller can keep that position and pass it to SearchLabel(int, ...). Before
        /// Init, LabelSet is empty and the indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public int Exist(string strLabel)
        {
            Language lang = LabelSet[LANGUAGE_NAME_KO];
            
            return lang.Search(strLabel);
        }

        /// <summary>
        /// Translates a Korean label. It finds the label's position in the Korean list, then
        /// returns the entry at that position in the language whose strName equals strLanguageName.
        /// Example: the Korean label at position 4 with "en" gives "Backup complete". An unknown
        /// Korean label skips the language scan and returns an empty string.
        /// </summary>
        public string SearchLabel(string strLabel, string strLanguageName)
        {
            string strResult = "";
            Language lang = LabelSet[LANGUAGE_NAME_KO];

            int index = lang.Search(strLabel);

            Language lang2 = null;
            // Precondition: strLanguageName must equal a loaded strName, such as "ja"; only then
            // is lang2 set before the lookup below.
            if(index != Language.LANGUAGE_SEARCH_FAIL)
            {
                // Takes the first language whose strName equals the requested code, compared
                // exactly and case-sensitively.
                foreach(Language label in LabelSet)
                {
                    if(label.LangInfo.strName == strLanguageName)
                    {
                        lang2 = label;
                        break;
                    }
                }

                // Reads the same position in the target table; position n exists there as long as
                // all tables have equal length.
                strResult = lang2.strLabelList[index];
            }

            return strResult;
        }

        /// <summary>
        /// Returns the label at Index in the named language without consulting the Korean list; for
        /// example, Index 20 with "de" gives "Ende". Index -1, which Exist returns for a miss,
        /// yields an empty string. Any other value must lie in 0..39, or the list indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string SearchLabel(int Index, string strLanguageName)
        {
            string strResult = "";

            Language lang2 = null;
            if (Index != Language.LANGUAGE_SEARCH_FAIL)
            {
                foreach (Language label in LabelSet)
                {
                    if (label.LangInfo.strName == strLanguageName)
                    {
                        lang2 = label;
                        break;
                    }
                }

                strResult = lang2.strLabelList[Index];
            }

            return strResult;
        }

        /// <summary>
        /// True when strName exactly equals one of the ten codes, case-sensitively: "ja" is found,
        /// but "JA" and "ja-JP" are not. It reads only strLanguageName, so it also works before
        /// Init.
        /// </summary>
        public bool SearchName(string strName)
        {
            bool bSearch = false;
            foreach (string name in strLanguageName)
            {
                if(name == strName)
                {
                    bSearch = true;
                    break;
                }
            }
            return bSearch;
        }

        /// <summary>
        /// Returns the text before the first hyphen, so "ko-KR" gives "ko". A name with no hyphen
        /// is returned whole, and an empty string gives an empty string. The result can then be
        /// checked with SearchName.
        /// </summary>
        public string GetName(string strLanguageName)
        {
            string[] split = strLanguageName.Split('-');
            return split[0];
        }
    }
}
