/*
 * Holds ten parallel tables of interface strings, one each for Korean, English, French, German,
 * Spanish, Italian, Simplified Chinese, Traditional Chinese, Japanese and Russian, and wraps each
 * table in a Language object so that a message can be fetched in any of those languages by its
 * position. After construction, Init must run once; it adds the tables to LabelSet in a set order
 * that LANGUAGE_INDEX and the LANGUAGE_NAME_ constants assume, with Korean at position 0. Exist
 * and the text-based SearchLabel look a label up in the Korean set only. Both SearchLabel
 * overloads then choose the entry whose LangInfo.strName equals the given name and return its
 * string at that position. SearchName and GetName work only on short codes: the first checks a
 * code against strLanguageName, and the second cuts a culture name at its first hyphen.
 */
using System;
using System.Collections.Generic;

namespace ABSetConfiguration
{
    /// <summary>
    /// 언어 설정을 수행하는 클래스이다. 설정파일에 설정되어 있는 언어별 문자열을 
    /// 프로그램에 출력한다.
    /// </summary>
    public class LanguageSet
    {
        /// <summary>
        /// LANGUAGE_NAME
        /// </summary>
        public enum LANGUAGE_INDEX
        {
            /// <summary>
            /// KOREAN = 0 is used as a LabelSet position by Exist and by the text-based
            /// SearchLabel. That holds only because Init adds the Korean Language first; if the
            /// adds in Init were reordered without changing this value, those lookups would read
            /// another language's set.
            /// </summary>
            KOREAN = 0,
            /// <summary>
            /// Not read anywhere in this class; its value equals English's position in LabelSet,
            /// the second add in Init.
            /// </summary>
            ENGLISH = 1
        }

        /// <summary>
        /// LANGUAGE_NAME_
        /// </summary>
        public const int LANGUAGE_NAME_KO = 0;
        /// <summary>
        /// Together with LANGUAGE_NAME_KO, these constants are positions in strLanguageName,
        /// running from 0 to 9 in the same order as that array and as the adds in Init. Each value
        /// is therefore also that language's position in LabelSet; for example, LANGUAGE_NAME_JA =
        /// 8 picks "ja" and the ninth Language added.
        /// </summary>
        public const int LANGUAGE_NAME_EN = 1;
        public const int LANGUAGE_NAME_FR = 2;
        public const int LANGUAGE_NAME_DE = 3;
        public const int LANGUAGE_NAME_ES = 4;
        public const int LANGUAGE_NAME_IT = 5;
        public const int LANGUAGE_NAME_ZH_CHS = 6;
        public const int LANGUAGE_NAME_ZH_CHT = 7;
        public const int LANGUAGE_NAME_JA = 8;
        /// <summary>
        /// Nine is the last valid position, since strLanguageName has ten entries; a value of 10
        /// would throw IndexOutOfRangeException when Init reads the array.
        /// </summary>
        public const int LANGUAGE_NAME_RU = 9;

        // 언어별 LCID 
        public enum LANGUAGE_LCID
        {
            /// <summary>
            /// The values are not contiguous: 23, 40, 46 and others are absent, and the last three
            /// jump to 2117, 31748 and 31770. Code must not step through them by incrementing. Init
            /// uses only ten members and casts each one to int for Language.Init.
            /// </summary>
            LANGUAGE_Arabic = 1,
            LANGUAGE_Bulgarian = 2,
            LANGUAGE_Catalan = 3,
            LANGUAGE_Chinese_Simplified = 4,
            LANGUAGE_Czech = 5,
            LANGUAGE_Danish = 6,
            LANGUAGE_German = 7,        // Deutsch-Deutschland
            LANGUAGE_Greek = 8,
            LANGUAGE_English = 9,
            LANGUAGE_Spanish = 10,       // (0x040A-es-ES)
            LANGUAGE_Finnish = 11,
            LANGUAGE_French = 12,
            LANGUAGE_Hebrew = 13,
            LANGUAGE_Hungarian = 14,
            LANGUAGE_Icelandic = 15,
            LANGUAGE_Italian = 16,
            LANGUAGE_Japanese = 17,     //(0x0411-ja-JP)
            /// <summary>
            /// The trailing note gives 0x0412, while the value stored is 18, which is 0x12, the low
            /// byte of that number; Chinese_Traditional below instead stores the whole 0x7C04.
            /// </summary>
            LANGUAGE_Korean = 18,       // Korean-KOREA (0x0412-ko-KR)
            LANGUAGE_Dutch = 19,
            LANGUAGE_Norwegian = 20,
            LANGUAGE_Polish = 21,
            LANGUAGE_Portuguese = 22,
            LANGUAGE_Romanian = 24,
            LANGUAGE_Russian = 25,      //(0x0419-ru-RU)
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
            /// <summary>
            /// 31748 is 0x7C04, which matches the note; this member and Serbian (31770, or 0x7C1A)
            /// are the only two above 2117.
            /// </summary>
            LANGUAGE_Chinese_Traditional = 31748, // (0x7C04-zh_CHT)
            LANGUAGE_Serbian = 31770,
        }

        /// <summary>
        /// Short language codes, in the same order as the LANGUAGE_NAME_ constants. Init reads
        /// entries through those constants, and SearchName scans the whole array. The Chinese codes
        /// use an underscore, so GetName leaves them whole, while a hyphenated "zh-CHS" would be
        /// cut to "zh", which SearchName rejects. The field is public and writable, but replacing
        /// an element after Init does not change the string reference already passed to
        /// Language.Init.
        /// </summary>
        public string[] strLanguageName = new string[] { "ko", "en", "fr", "de", "es", "it", "zh_CHS", "zh_CHT", "ja", "ru" };

        /// <summary>
        /// The Korean table is the reference set: Exist and the text-based SearchLabel search only
        /// this table, so a label is found only in its Korean form. Positions run from 0 to 36, and
        /// other tables are read at the same positions, so an index must carry the same message in
        /// each table. Some messages are split over two positions (9 and 10, 28 and 29); tables
        /// whose wording fits in one entry leave the second as "", as the German and Italian tables
        /// do at 10 and the Chinese tables do at 10 and 29.
        /// </summary>
        string[] strKoreanSet = new string[] { "카메라와 연결되었습니다.", //0
                                               "파일 수신을 준비 중입니다.",
                                               "백업 후 PC 종료",
                                               "파일 수신 중입니다.",
                                               "백업이 완료되었습니다.",
                                               "30초 후에 PC를 종료합니다.",  //5
                                               "   지금 종료",
                                               "    종료하지 않음",
                                               "저장 위치 선택",
                                               "PC에 자동 저장되는 파일의 폴더를",
                                               "선택해 주세요.",       // 10
                                               "저장 폴더",
                                               "  Ok",
                                               "   Cancel",
                                               "  확인",
                                               "백업이 취소되었습니다.",  // 15
                                               "자동 백업 파일을 다음 폴더에 저장합니다.",
                                               "저장 위치 변경",
                                               "종료",
                                               "네트워크 연결이 해제되었습니다.",
                                               "PC Auto Backup이 실행 중입니다.",  // 20
                                               "비정상 종료되었습니다.",
                                               "USB 접근 오류 발생",
                                               "대상 파일 접근 오류 발생",
                                               "서버 정보를 저장하였습니다.",
                                               "설정 파일 로딩중입니다.",  // 25
                                               "올바른 폴더를 선택하세요.",
                                               "서버 이름 설정",
                                               "PC Auto Backup을 수행할 서버 이름을",
                                               "입력하세요.",
                                               "서버 이름",    // 30
                                               "서버 이름을 입력하세요.",
                                               "Windows 방화벽 이외의 개인 방화벽 사용시 Auto Backup 프로그램 연결 허용 후 사용하세요.\n\n백신프로그램 등의 개인방화벽 설정에서 다음 경로의 프로그램을 연결 허용하시면 됩니다.\n\n"+"경로 - ",
                                               "자동 저장 폴더 변경을 위한 관리자 권한이 필요합니다.",
                                               "아래 지침을 따라 실행하시기 바랍니다.",
                                               "1. 제어판 ▶ 사용자 계정 ▶ 사용자 계정 컨트롤 설정 에서 컴퓨터 변경 내용에 대한 알림 조건을 '알리지 않음' 으로 변경 후 재부팅합니다.",
                                               "2. 프로그램을 사용하지 않을때는 보안을 위해 사용자 계정 컨트롤을 항상알림으로 재변경 바랍니다."
                                             };        // 35

        /// <summary>
        /// The English table is added second by Init, matching LANGUAGE_INDEX.ENGLISH = 1.
        /// Positions 12 and 14 both hold "  Ok" here, while the Korean table differs at 14; the
        /// shown lookups start only from Korean text or from an index, never from English text. The
        /// same Korean sentence sits at position 25 in this table and in every other table. Leading
        /// spaces and embedded "\r\n" breaks in these tables are part of each stored string.
        /// </summary>
        string[] strEnglishSet = new string[] { "Connected to camera.",                                                      // 0
                                                "Preparing to receive file...",
                                                "Shut down PC after backup",
                                                "Receiving file...",
                                                "Backup complete",
                                                "PC will shut down in 30 seconds",                                          // 5
                                                "End now",
                                                "Cancel",
                                                "Select the location to back up to",
                                                "Select a folder for the PC Auto Backup",
                                                "file",                                                                     // 10
                                                "Backup folder",
                                                "  Ok",
                                                "   Cancel",
                                                "  Ok",
                                                "Backup canceled.",  // 15
                                                "Save auto backup file in the folder below",
                                                "Change backup location",
                                                "End",
                                                "Network disconnected",
                                                "PC auto backup is running...",  // 20
                                                "Ended abnormally.",
                                                "USB access error occurred.",
                                                "Target file access error occurred.",
                                                "Server information saved.",
                                                "설정 파일 로딩중입니다.",  // 25
                                                "Select the correct folder.",
                                                "Setting a server name",
                                                "Enter the new server name where PC Auto",
                                                "Backup will run.",
                                                "Server Name",  // 30
                                                "Enter the server name.",
                                                "If you use firewalls other than Windows Firewall, permit 'Auto Backup' before use. In the firewall settings, permit the program under the path below.\n\n"+"Path - ",
                                                "You must have Administrator privileges to change the Auto Backup folder.",
                                                "Follow the steps below:",
                                                "1. Go to Control Panel > User Accounts > User Account Control. Set the option to Never notify, and then restart your computer. ",
                                                "2. When you are not using the program, set the option to Always notify for security."
                                              };  // 35

        // French Set
        string[] strFrenchSet = new string[] {  "Connecté à l'appareil photo.",   //0
                                                "Préparation pour réception du fichier...",
                                                "Eteindre PC après sauvegarde",
                                                "Réception du fichier...",
                                                "Sauvegarde effectuée",
                                                "Mise hors tension du PC dans 30 s", // 5
                                                "     Fin maintenant",
                                                "Annuler",
                                                "Emplacement de la sauvegarde :",
                                                "Sélectionnez un dossier pour le fichier",
                                                "PC Auto Backup",                   // 10
                                                "Dossier de sauvegarde",
                                                "  Ok",
                                                "    Annuler",
                                                "  Ok",
                                                "Sauvegarde annulée.",  // 15
                                                "Sauvegarder fichier de sauveg. dans dossier cidessous",
                                                "Changer l'emplacement de sauvegarde",
                                                "Fin",
                                                "Réseau déconnecté",
                                                "Sauvegarde Auto PC est en\r\ncours d'exécution...",     // 20
                                                "Fin anormale",
                                                "Erreur accès USB",
                                                "Erreur accès fichier cible",
                                                "Infos serveur enregistrées.",
                                                "설정 파일 로딩중입니다.",  // 25
                                                "Sélectionnez dossier correct.",
                                                "Attribution nom serveur",
                                                "Entrez le nom du serveur à partir duquel",
                                                "PC Sauvegarde automatique s'exécutera.",
                                                "Nom serveur",                          // 30
                                                "Entrer le nom du serveur.",
                                                "Si vous utilisez des pare-feux autres que le pare-feu Windows, activez Auto Backup avant utilisation. Dans les réglages du pare-feu, activez le programme accessible via le chemin suivant.\n\n"+"Chemin - ",
                                                "Vous devez disposer des droits d'Administrateur pour modifier le dossier Sauvegarde automatique.",
                                                "Suivez les étapes ci-dessous :",
                                                "1. Sélectionnez Panneau de configuration > Comptes d'utilisateur > Contrôle de compte d'utilisateur. Activez l'option Ne jamais me prévenir, puis redémarrez l'ordinateur. ",
                                                "2. Lorsque vous n'utilisez pas l'application, activez l'option Toujours me prévenir pour plus de sécurité."
                                              };        

        // German Set
        string[] strGermanSet = new string[] {  "Mit Kamera verbunden.",    //0 
                                                "Empfangen vorbereitet...",
                                                "PC nach Backup abschalten",
                                                "Dateiempfang...",
                                                "Backup komplett",
                                                "PC schaltet sich in 30 s ab",  // 5
                                                "  Jetzt abs.",
                                                "  Abbrechen",
                                                "Speicherort für Backup wählen",
                                                "Ordner für PC-Auto-Backup wählen",
                                                "",                             // 10
                                                "Backupordner",
                                                "  Ok",
                                                "       Abbrechen",
                                                "  Ok",
                                                "Backup abgebr.",   // 15
                                                "Backup-Datei in folg. Ordner speichern",
                                                "Ort für Backup ändern",
                                                "Ende",
                                                "Netzw.-Verb. getrennt",
                                                "PC-Auto-Backup läuft...",  //20
                                                "Abnormal beendet.",
                                                "USB-Zugriffsfehler aufgetr.",
                                                "Fehler bei Zieldateizugriff aufgetr.",
                                                "Serverinfo gespeichert.",
                                                "설정 파일 로딩중입니다.",    // 25
                                                "Richtigen Ordner wählen.",
                                                "Servername einstellen",
                                                "Neuen Name des Servers eingeben, wo",
                                                "PC-Auto-Backup läuft.",
                                                "Servername",   // 30
                                                "Servernamen eingeben.",
                                                "Wenn Sie eine andere Firewall als die Windows-Firewall verwenden, gestatten Sie 'Auto Backup' vor der Verwendung Zugriff. Gestatten Sie dem Programm in den Firewall-Einstellungen unter folgendem Pfad Zugriff.\n\nPfad: ",
                                                "Sie müssen über Administratorrechte verfügen, um den Auto-Backup-Ordner ändern zu können.",
                                                "Befolgen Sie die nachstehenden Anweisungen:",
                                                "1. Navigieren Sie zu Systemsteuerung > Benutzerkonten > Benutzerkontensteuerung. Legen Sie fest, dass Sie nicht benachrichtigt werden möchten und starten Sie den Computer anschließend neu. ",
                                                "2. Stellen Sie die Benachrichtigung zur Sicherheit ein, wenn Sie das Programm nicht verwenden."
                                              };                   // 35   

        // Spanish Set
        string[] strSpanishSet = new string[] {  "Conectado a cámara.",  //0
                                                 "Preparando para recibir archivo...",
                                                 "Apagar PC después de copia de\r\nseguridad",
                                                 "Recibiendo archivo...",
                                                 "Copia de seguridad completada",
                                                 "El PC se apagará en 30 segundos",  // 5
                                                 "      Finalizar ahora",
                                                 "  Cancelar",
                                                 "Seleccione una ubicación para hacer copia de seguridad",
                                                 "Seleccione una carpeta para archivo de",
                                                 "copia de seguridad auto. de PC",       // 10
                                                 "Carpeta Copia de seguridad",
                                                 "  Ok",
                                                 "      Cancelar",
                                                 "  Ok",
                                                 "Copia de seguridad cancelada.",    // 15
                                                 "Guardar archivo de copia de seguridad auto. en la carpeta siguiente",
                                                 "Cambiar ubicación de copia de seguridad",
                                                 "Finalizar",
                                                 "Red desconectada",
                                                 "Ejecutando copia de seguridad\r\nauto. de PC.",      // 20
                                                 "Finalizado anormalmente.",
                                                 "Error acceso USB.",
                                                 "Error acceso archivo destino.",
                                                 "Info. servidor guardada.",
                                                 "설정 파일 로딩중입니다.",    // 25
                                                 "Seleccione la carpeta correcta.",
                                                 "Ajuste de nombre de servidor",
                                                 "Introduzca el nombre del nuevo servidor donde se",
                                                 "ejecutará Copia de seguridad automática de PC.",
                                                 "Nombre del servidor",    // 30
                                                 "Indique el nombre del servidor.",
                                                 "Si utiliza un firewall diferente a Windows Firewall, permita 'Auto Backup' antes de utilizarla. En los ajustes del firewall, permita el programa bajo la siguiente ruta.\n\nRuta - ",
                                                 "Deberá tener privilegios de administrador para cambiar la carpeta de copia. seg. autom.",
                                                 "Siga los pasos a continuación:",
                                                 "1. Vaya al panel de control > Cuentas de usuario > Control de cuentas de usuario. Defina la opción para no recibir notificaciones, y reinicie el ordenador. ",
                                                 "2. Cuando no esté utilizando el programa, defina la opción para recibir notificaciones por seguridad."
                                              };   // 35

        // Italian Set
        string[] strItalianSet = new string[] {  "Collegato a fotocamera",    //0
                                                 "Preparazione ricez. file...",
                                                 "Spegni PC dopo backup",
                                                 "Ricezione file...",
                                                 "Backup completo",
                                                 "Spegnimento PC in 30 sec",         // 5
                                                 "    Termina ora",
                                                 "Annulla",
                                                 "Seleziona posizione backup",
                                                 "Seleziona cartella file backup auto PC",
                                                 "",                                  // 10
                                                 "Cartella backup",
                                                 "  Ok",
                                                 "     Annulla",
                                                 "  Ok",
                                                 "Backup cancellato.",   // 15
                                                 "Salva file backup auto in cartella sotto",
                                                 "Cambia posiz. backup",
                                                 "Termina",
                                                 "Rete scollegata",
                                                 "Backup auto PC in esecuzione...",      // 20
                                                 "Chiuso in modo anomalo.",
                                                 "Errore accesso USB.",
                                                 "Errore accesso file target.",
                                                 "Informazioni server salvate.",
                                                 "설정 파일 로딩중입니다.",    // 25
                                                 "Selezione cartella corretta.",
                                                 "Impostaz. nome server",
                                                 "Inserire il nuovo nome server all'avvio di",
                                                 "Backup auto PC.",
                                                 "Nome server",    // 30
                                                 "Inserisci nome server.",
                                                 "Se utilizzate firewall diversi da Windows Firewall, date il permesso ad 'Auto Backup' prima di utilizzarlo. Per consentire l’uso del programma, nelle impostazioni del firewall seguite il percorso qui di seguito.\n\nPercorso - ",
                                                 "Dovete avere i diritti di amministratore per modificare la cartella Backup automatico.",
                                                 "Attenetevi alla seguente procedura:",
                                                 "1. Andate su Pannello di controllo > Account utente > Controllo account utente. Impostate l’opzione su Non notificare mai, quindi riavviate il PC. ",
                                                 "2. Quando non utilizzate il programma, impostate l’opzione su Notifica sempre, per motivi di sicurezza."
                                              };   // 35

        // Simplified Chinese
        string[] strSChineseSet = new string[] {  "已连接至相机。",   //0
                                                 "正在准备接收文件...",
                                                 "备份后PC关闭",
                                                 "正在接收文件...",
                                                 "完成备份。",
                                                 "PC将在30秒后关闭。",     // 5
                                                 "现在结束",
                                                 "取消",
                                                 "选择备份位置",
                                                 "选择PC自动备份文件的文件夹。",
                                                 "",              // 10
                                                 "备份文件夹",
                                                 "  Ok",
                                                 "   取消",
                                                 "  Ok",
                                                 "备份取消。",     // 15
                                                 "在下面的文件夹中保存自动备份文件。",
                                                 "改变备份位置",
                                                 "结束",
                                                 "网络已断开。",
                                                 "PC自动备份运行中...",       // 20
                                                 "非正常中断。",
                                                 "USB 连接发生错误。",
                                                 "目标文件连接发生错误",
                                                 "服务器信息已保存。",
                                                 "설정 파일 로딩중입니다.",    // 25
                                                 "选择正确的文件夹。",
                                                 "设置一个服务器名称",
                                                 "输入执行 PC 自动备份的新的服务器名称。",
                                                 "",
                                                 "服务器名称",                 // 30
                                                 "输入服务器名称。",
                                                 "如果您使用 Windows 防火墙以外的的防火墙，“Auto Backup”许可后使用。在防火墙设置中，按下面的路径许可程序。\n\n"+"路径- ",
                                                 "要更改自动备份文件夹，您必须有管理员权限。",
                                                 "按照下列步骤操作：",
                                                 "1.进入控制面板>用户账户>用户账户控制。设置不再提示选项，然后重启电脑。",
                                                 "2.当您未使用此程序时，为了安全请设置始终提示选项。"
                                              };  // 35

        // Traditional Chinese 
        string[] strTChineseSet = new string[] {  "已連線至相機。",     //0
                                                 "正在準備接收檔案...",
                                                 "備份後關閉電腦",
                                                 "正在接收檔案...",
                                                 "備份已完成",
                                                 "電腦將在 30 秒後關機",      // 5
                                                 "立即結束",
                                                 "取消",
                                                 "選擇備份目標位置",
                                                 "選擇儲存電腦自動備份檔案的資料夾",
                                                 "",              // 10
                                                 "備份資料夾",
                                                 "  Ok",
                                                 "   取消",
                                                 "  Ok",
                                                 "備份已取消。",      // 15
                                                 "在下面的資料夾中儲存自動備份檔案",
                                                 "變更備份位置",
                                                 "結束",
                                                 "網路已中斷連線",
                                                 "正在執行電腦自動備份...",      // 20
                                                 "異常結束。",
                                                 "發生 USB 存取錯誤。",
                                                 "發生目標檔案存取錯誤。",
                                                 "已儲存伺服器資訊。",
                                                 "설정 파일 로딩중입니다.",    // 25
                                                 "請選擇正確的資料夾。",
                                                 "設定伺服器名稱",
                                                 "請輸入要執行電腦自動備份的新伺服器名稱。",
                                                 "",
                                                 "伺服器名稱",                 // 30
                                                 "輸入伺服器名稱。",
                                                 "若使用 Windows 防火牆以外的防火牆，使用前先許可「Auto Backup」。在防火牆設定中，許可下列路徑下的程式。\n\n"+"路徑 - ",
                                                 "必須擁有系統管理員權限才能變更自動備份資料夾。",
                                                 "按照下列步驟執行操作：",
                                                 "1. 轉至「控制台」 > 「使用者帳戶」 > 「使用者帳戶控制」。將選項設定為「不要通知」，然後重啟電腦。 ",
                                                 "2. 不在使用該程式時，將選項設定為「一律通知」以確保安全。"
                                              };  // 35

        // Japanese Set 
        string[] strJapaneseSet = new string[] {  "カメラに接続しました",      // 0
                                                 "ファイル受信の準備をしています...",
                                                 "バックアップ後にPCをシャットダウン",
                                                 "ファイルを受信しています...",
                                                 "バックアップ完了",
                                                 "後30秒でPCがシャットダウンします",       // 5
                                                 "   今すぐ終了",
                                                 "   キャンセル",
                                                 "バックアップする場所を選択します",
                                                 "PCの自動バックアップファイルのため",
                                                 "のフォルダを選択します",              // 10
                                                 "バックアップフォルダ",
                                                 "  Ok",
                                                 "     キャンセル",
                                                 "  Ok",
                                                 "バックアップはキャンセルされました。",      // 15
                                                 "以下のフォルダに自動バックアップファイルを保存",
                                                 "バックアップの場所の変更",
                                                 "終了",
                                                 "ネットワークが接続されていません",
                                                 "PCの自動バックアップが実\r\n行中です...",     // 20
                                                 "以上終了しました。",
                                                 "USBアクセスエラーが発生しました。",
                                                 "ターゲットファイルのアクセス\r\nエラーが発生しました。",
                                                 "サーバー情報が保存されました。",
                                                 "설정 파일 로딩중입니다.",    // 25
                                                 "正しいフォルダを選択してください。",
                                                 "サーバー名の設定",
                                                 "PCの自動バックアップが実行される新し",
                                                 "いサーバー名を入力します。",
                                                 "サーバー名",                 // 30
                                                 "サーバ名を入力します。",
                                                 "Windows Firewall以外のファイアーウォールを使用する前に、「Auto Backup」を許してください。ファイアーウォールの設置において、以下のパスの下におけるプログラムを許してください。\n\nパス - ",
                                                 "自動バックアップフォルダを変更するには管理者特権が必要です。",
                                                 "以下の手順に従ってください：",
                                                 "1. コントロールパネル > ユーザーアカウント\u3000> ユーザーアカウント管理へアクセスしてください。オプションを「決して通知しない」に設定して、そしてコンピュータを再起動してください。 ",
                                                 "2. プログラムを使用していない時に、セキュリティのために、オプションを「常に通知する」に設定します。"
                                              }; // 35

        // Russian Set
        string[] strRussianSet = new string[] {  "Соединение с камерой установлено. ",    // 0
                                                 "Подготовка к получению файла...",
                                                 "Выключить ПК после\r\nкопирования",
                                                 "Получение файла...",
                                                 "Копирование завершено",
                                                 "ПК выключится через 30 секунд",            // 5
                                                 "      Завершить сейчас",
                                                 "Отмена",
                                                 "Выберите место сохранения",
                                                 "Выб. папку для файла",
                                                 "автокопирования на ПК",                    // 10
                                                 "Папка автокопирования",
                                                 "  Ok",
                                                 "     Отмена",
                                                 "  Ok",
                                                 "Автокопирование отменено.",                // 15
                                                 "Сохр. скопир. файлы в следующую папку",
                                                 "Изменить путь для автокопирования",
                                                 "Готово",
                                                 "Обрыв связи",
                                                 "Производится автокоп.\r\nснимков на ПК...",                // 20
                                                 "Авар. завершение работы.",
                                                 "Произошла ошибка доступа к USB.",
                                                 "Произошла ошибка доступа к файлу.",
                                                 "Информация сервера\r\nсохранена.",
                                                 "설정 파일 로딩중입니다.",   // 25
                                                 "Выберите правильную папку.",
                                                 "Установка имени сервера",
                                                 "Введите новое имя сервера, на котором будет",
                                                 "производиться Автокопирование снимков на ПК.",
                                                 "Имя сервера",                              // 30
                                                 "Введите имя сервера.",
                                                 "При использовании брандмауэров, отличных от брандмауэра Windows, добавьте функцию «Auto Backup» в список разрешенных. В настройках брандмауэра укажите следующий путь к исполняемому файлу.\n\n"+" -",
                                                 "Для изменения папки автоматического резервного копирования необходимы права администратора.",
                                                 "Выполните следующие действия.",
                                                 "1. Выберите пункт 'Панель управления > Учетные записи пользователей > Контроль учетных записей'. Выберите вариант 'Никогда не уведомлять' и перезагрузите компьютер. ",
                                                 "2. Если программа не используется, в целях обеспечения безопасности установите ползунок на значение 'Всегда уведомлять'."
                                              }; //35
        



    /// <summary>
    /// Leaves LabelSet empty. Until Init runs, Exist and the text-based SearchLabel throw
    /// ArgumentOutOfRangeException at LabelSet[0]. SearchLabel(int, ...) throws
    /// NullReferenceException for any index other than the fail marker, because no name can match.
    /// </summary>
    public LanguageSet()
        {
            // Each instance gets its own list, and the tables are instance fields, so every
            // LanguageSet object needs its own Init call before lookups.
            LabelSet = new List<Language>();
        }

        /// <summary>
        /// A public list of the Language objects built by Init, in the order Korean, English,
        /// French, German, Spanish, Italian, Simplified Chinese, Traditional Chinese, Japanese,
        /// Russian. Position 0 must stay Korean because the text lookups read LabelSet[0] directly.
        /// Callers that insert or remove entries change what those lookups and the name scans find.
        /// </summary>
        public List<Language> LabelSet;

        /// <summary>
        /// Builds one Language per table and appends it. Calling Init again appends a second copy
        /// of all ten, so LabelSet doubles, but position 0 stays Korean and the name scans stop at
        /// the first match, so lookups keep reading the first batch. Each call passes the table,
        /// the LCID cast to int, the short code from strLanguageName, and three display strings.
        /// </summary>
        public void Init()
        {
            // 한국어
            Language LanguageKo = new Language();
            // Korean must be added first, because LANGUAGE_INDEX.KOREAN = 0 is how Exist and
            // SearchLabel reach this set; the code passed here is "ko", read through
            // LANGUAGE_NAME_KO.
            LanguageKo.Init(strKoreanSet, (int)LANGUAGE_LCID.LANGUAGE_Korean, strLanguageName[LANGUAGE_NAME_KO], "Korean", "한국어", "Korean");
            // List.Add appends to the end, so the order of these ten Add calls sets each
            // language's position in LabelSet.
            LabelSet.Add(LanguageKo);

            // 영어
            Language LanguageEn = new Language();
            // English goes second, so its position agrees with both LANGUAGE_INDEX.ENGLISH and
            // LANGUAGE_NAME_EN, which are each 1.
            LanguageEn.Init(strEnglishSet, (int)LANGUAGE_LCID.LANGUAGE_English, strLanguageName[LANGUAGE_NAME_EN], "English", "English", "English");
            LabelSet.Add(LanguageEn);

            // French
            Language LanguageFr = new Language();
            LanguageFr.Init(strFrenchSet, (int)LANGUAGE_LCID.LANGUAGE_French, strLanguageName[LANGUAGE_NAME_FR], "French", "français", "French");
            LabelSet.Add(LanguageFr);

            // German
            Language LanguageDe = new Language();
            LanguageDe.Init(strGermanSet, (int)LANGUAGE_LCID.LANGUAGE_German, strLanguageName[LANGUAGE_NAME_DE], "German", "Deutsch", "German");
            LabelSet.Add(LanguageDe);

            // Spanish
            Language LanguageEs = new Language();
            LanguageEs.Init(strSpanishSet, (int)LANGUAGE_LCID.LANGUAGE_Spanish, strLanguageName[LANGUAGE_NAME_ES], "Spanish", "español", "Spanish");
            LabelSet.Add(LanguageEs);

            // Italian
            Language LanguageIt = new Language();
            LanguageIt.Init(strItalianSet, (int)LANGUAGE_LCID.LANGUAGE_Italian, strLanguageName[LANGUAGE_NAME_IT], "Italian", "italiano", "Italian");
            LabelSet.Add(LanguageIt);

            // Simplified Chinese
            Language LanguageZh_CHS = new Language();
            // The Chinese entries pass "zh_CHS" and "zh_CHT", with an underscore. A caller of
            // SearchLabel must use that exact spelling, because the name comparison is exact and a
            // hyphenated culture name will not match.
            LanguageZh_CHS.Init(strSChineseSet, (int)LANGUAGE_LCID.LANGUAGE_Chinese_Simplified, strLanguageName[LANGUAGE_NAME_ZH_CHS], "Chinese (Simplified)", 
                                                                                                "中文(简体)", "Chinese (Simplified)");
            LabelSet.Add(LanguageZh_CHS);

            // Traditional Chinese
            Language LanguageZh_CHT = new Language();
            // Uses the LCID value 31748, the one member here stored as a full four-hex-digit
            // number rather than a single byte.
            LanguageZh_CHT.Init(strTChineseSet, (int)LANGUAGE_LCID.LANGUAGE_Chinese_Traditional, strLanguageName[LANGUAGE_NAME_ZH_CHT], "Chinese (Traditional)", 
                                                                                                    "中文(繁體)", "Chinese (Traditional)");
            LabelSet.Add(LanguageZh_CHT);

            // Japanese 
            Language LanguageJa = new Language();
            LanguageJa.Init(strJapaneseSet, (int)LANGUAGE_LCID.LANGUAGE_Japanese, strLanguageName[LANGUAGE_NAME_JA], "Japanese", "日本語", "Japanese");
            LabelSet.Add(LanguageJa);

            // Russian
            Language LanguageRu = new Language();
            // Russian is added last, at position 9, which matches LANGUAGE_NAME_RU and the last
            // entry of strLanguageName.
            LanguageRu.Init(strRussianSet, (int)LANGUAGE_LCID.LANGUAGE_Russian, strLanguageName[LANGUAGE_NAME_RU], "Russian", "русский", "Russian");
            LabelSet.Add(LanguageRu);

        }

        /// <summary>
        /// 해당 문자열이 기본 언어에 속해있는지 확인한다.
        /// </summary>
        /// <param name="strLabel"> 검색할 문자열</param>
        public int Exist( string strLabel )
        {
            // Reads the Korean Language by position rather than by name, so Exist depends on Init
            // having run and having added Korean first; on an empty LabelSet, this indexer throws
            // ArgumentOutOfRangeException.
            Language language = LabelSet[(int)LANGUAGE_INDEX.KOREAN];
            // Returns whatever Language.Search reports: either a position to pass to
            // SearchLabel(int, ...), or Language.LANGUAGE_SEARCH_FAIL, which that overload answers
            // with "". Only Korean wording is searched, so another language's text is found only
            // where it equals the Korean entry, as "  Ok" does at 12.
            return language.Search(strLabel);
        }

        /// <summary>
        /// 같은 언어를 찾아가서 동일 인덱스의 문자열을 찾는다.
        /// </summary>
        public string SearchLabel(string strLabel, string strLanguageName)
        {
            // Stays "" when the label is not found. Callers cannot tell that apart from a match
            // whose target entry is itself empty, such as position 10 in the German table.
            string strLabelResult = "";
            // Fixed to position 0, the Korean set, with the same precondition as Exist: Init must
            // have run first.
            Language targetLanguage = LabelSet[(int)LANGUAGE_INDEX.KOREAN];
            // The same Korean-set search as in Exist; the position found here is then used
            // unchanged in the target language's list.
            int LabelIndex = targetLanguage.Search(strLabel);

            Language saveLanguage = null;

            // Only a found label goes on to the name scan; a label that is not found returns ""
            // without looking at strLanguageName at all.
            if( LabelIndex != Language.LANGUAGE_SEARCH_FAIL )
            {
                // 저장언어 폴더 검색
                 foreach (Language language in LabelSet)
                {
                    // Uses an ordinal, case-sensitive comparison, so "en-US" or "EN" matches only
                    // an entry whose name is spelled exactly that way; GetName can first reduce
                    // "en-US" to "en".
                    if (language.LangInfo.strName == strLanguageName)
                    {
                        saveLanguage = language;
                        // Stops at the first match, so if Init ran twice, the first copy of that
                        // language is used.
                        break;
                    }
                }

                // If no entry matched, saveLanguage is still null and this line throws
                // NullReferenceException, so the name must be one that some entry carries. For
                // example, a Korean label found at position 4 with a matching name returns that
                // entry's strLabelList[4]. The position is not range-checked against the target
                // list, so indexing past its end throws.
                strLabelResult = saveLanguage.strLabelList[LabelIndex];
            }
            return strLabelResult;
        }

        /// <param name="Index">STRING SET에 선언된 배열 인덱스</param>
        /// <param name="strLanguageName">스트링명</param>
        public string SearchLabel( int Index, string strLanguageName)
        {
            // The index-based counterpart of the text overload: the caller supplies the position
            // directly, for example from Exist. It returns the named language's entry at that
            // position, or "" when Index equals Language.LANGUAGE_SEARCH_FAIL.
            string strLabelResult = "";
            Language saveLanguage = null;

            // Only the fail marker is screened here; any other value outside the target list's
            // range reaches the indexer below and throws there.
            if (Index != Language.LANGUAGE_SEARCH_FAIL)
            {
                // 저장언어 폴더 검색
                foreach (Language language in LabelSet)
                {
                    // Uses the same exact, case-sensitive name match as the text overload, and it
                    // also stops at the first match.
                    if (language.LangInfo.strName == strLanguageName)
                    {
                        saveLanguage = language;
                        break;
                    }
                }

                // Throws NullReferenceException when no entry carries strLanguageName. A returned
                // "" can mean the fail marker or an entry that is empty, such as position 29 in
                // the Chinese tables.
                strLabelResult = saveLanguage.strLabelList[Index];
            }
            return strLabelResult;
        }

        /// <summary>
        /// Reports whether strName is exactly one of the short codes in strLanguageName. It
        /// consults that array rather than LabelSet, so it gives the same answer before and after
        /// Init.
        /// </summary>
        public bool SearchName( string strName )
        {
            bool result = false;

            // A linear scan using ordinal, case-sensitive ==: "ja" gives true, while "JA" and
            // "ja-JP" give false. A null argument gives false, because none of the initial codes
            // is null.
            foreach (string strTargetName in strLanguageName)
            {
                if (strTargetName == strName)
                {
                    result = true;
                    break;
                }
            }

            // Stays false when the loop ends without a match, including when strLanguageName has
            // been replaced by an empty array.
            return result;
        }

        /// <summary>
        /// Cuts a culture name at its first hyphen and returns the part before it: "ko-KR" gives
        /// "ko", and "zh-Hant-TW" gives "zh". A name with no hyphen, such as "zh_CHT", comes back
        /// whole, and "" gives "". A null argument throws NullReferenceException when Split is
        /// called on it.
        /// </summary>
        public string GetName( string strLanguageName )
        {
            // Split keeps empty pieces, so data always has at least one element, and "-ko" yields
            // "" as its first piece.
            string[] data = strLanguageName.Split(new Char[] { '-' });

            // Only the first piece is used, and it is not checked against strLanguageName. For
            // example, "zh-CN" gives "zh", which SearchName reports as absent.
            return data[0];
        }


    }
}
