/*
 * Looks up privacy-consent screen strings by key in the device language, falling back to English.
 * The first GetTextValue call reads Application.systemLanguage once, maps it onto the Language
 * enum, stores the result in activeLanguage and sets a flag so later calls skip detection. Each
 * lookup indexes the nested table first by language, then by key. A miss throws inside a try block
 * and is logged, and GetTextValue then retries in English through GetTextValueForLanguage, which
 * returns an empty string if English lacks the key too. All state is static, so every caller
 * shares one detected language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Being static with a field-initialized table, the whole table is built the first time any member
/// of this class is touched. An exception in that initializer, such as a repeated dictionary key,
/// would surface as a TypeInitializationException on that first access rather than at a later
/// lookup.
/// </summary>
public static class PrivacyLocalizator
{
    #region Enums
    /// <summary>
    /// Members serve only as table keys and detection targets; nothing here treats them as culture
    /// codes. Values run 0 to 30 in declaration order, except ChineseTraditional, which is pinned
    /// to 31. Korean restarts the count at 12, so ChineeseSimplified is 11, Korean 12, and the
    /// count continues to Japan at 30, leaving every member with a distinct value.
    /// </summary>
    public enum Language
    {
        /// <summary>
        /// English is 0, the enum's default value, which is also the starting value of
        /// activeLanguage and the fallback language for every failed lookup.
        /// </summary>
        English,
        /// <summary>
        /// Also chosen for Ukrainian devices, so its table serves two system languages.
        /// </summary>
        Russian,
        Azerbaidjan,
        Arabic,
        Vengerski,
        Vietnam,
        Greek,
        Ivrit,
        Indonesian,
        Spanish,
        Italian,
        ChineeseSimplified,
        /// <summary>
        /// The explicit 31 takes this member out of the running sequence. Without the Korean = 12
        /// reset below, Korean would become 32 and every later member would shift up by 20.
        /// </summary>
        ChineseTraditional = 31,
        /// <summary>
        /// Resets numbering so that Korean through Japan take 12 to 30, filling the gap left by
        /// ChineseTraditional. A member appended after Japan would receive 31, equal to
        /// ChineseTraditional. The two would then be the same dictionary key, and the table
        /// initializer's second Add would throw.
        /// </summary>
        Korean = 12,
        Latvian,
        Litva,
        Germany,
        Niderland,
        Polish,
        Portuguese,
        Romanian,
        Serbian,
        Slovenia,
        Thai,
        Turkish,
        French,
        Hindi,
        Horvatski,
        Czhech,
        Sweden,
        Estonian,
        /// <summary>
        /// Japan is 30, the highest implicitly numbered value. The next implicit value, 31, is
        /// already taken by ChineseTraditional.
        /// </summary>
        Japan
    }
    #endregion

    /// <summary>
    /// Public and writable, but the first GetTextValue call overwrites it with the detected
    /// language, so an assignment made before that call is lost. Assignments made afterwards
    /// persist, because detection never runs again. GetTextValueForLanguage ignores this field
    /// entirely.
    /// </summary>
    public static Language activeLanguage = Language.English;

    /// <summary>
    /// Becomes true once detection has run, and nothing in this class resets it, so the system
    /// language is read at most once while the class stays loaded.
    /// </summary>
    private static bool LanguageDefined = false;

    /// <summary>
    /// The outer key is the language and the inner key is the string identifier. Keys use the
    /// default string comparer, so case and spelling must match exactly, including
    /// PrivacyPolicy.LostIntenetConnection as written. Only Russian, English, Spanish, Italian,
    /// Germany, Portuguese and French carry PersonalAds, Denied.Window and Decline; every other
    /// table holds just six keys. For those languages the three keys miss, and GetTextValue falls
    /// back to English. For example, Korean with PrivacyPolicy.Decline yields "Decline". The
    /// English PolicyText embeds &lt;i&gt;&lt;b&gt; markup, which appears literally wherever the
    /// displaying text has rich text disabled.
    /// </summary>
    static Dictionary<Language, Dictionary<string, string>> _localizedTexts = new Dictionary<Language, Dictionary<string, string>>()
    {
        {
            Language.Russian, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.Loading", "Идет загрузка..."},
                { "PrivacyPolicy.PolicyText", "Я ознакомился с политикой конфиденциальности и принимаю ее условия"},
                { "PrivacyPolicy.LostIntenetConnection", "При первом запуске приложения необходимо согласиться с актуальными Правилами использования. Необходимо подключение к интернету."},
                { "PrivacyPolicy.PolicyButton", "Политика конфиденциальности"},
                { "PrivacyPolicy.CheckConnection", "Проверить подключение"},
                { "PrivacyPolicy.Apply", "Принять"},
				{ "PrivacyPolicy.PersonalAds", "Разрешить показ персонализированной рекламы" },
				{ "PrivacyPolicy.Denied.Window", "Предупреждение: Вы не сможете использовать приложение при отказе! Продолжить?" },
				{ "PrivacyPolicy.Decline", "Отказаться" }
			}
        },
        {
            Language.English, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.Loading", "Loading..."},
                { "PrivacyPolicy.PolicyText", "I have read and accept the <i><b>privacy policy</b></i>" },
                { "PrivacyPolicy.LostIntenetConnection", "For the first start of application, you must accept the actual Terms of Use. Internet connection required"},
                { "PrivacyPolicy.PolicyButton", "Privacy Policy"},
                { "PrivacyPolicy.CheckConnection", "Check connection"},
                { "PrivacyPolicy.Apply", "Accept"},
				{ "PrivacyPolicy.PersonalAds", "Allow personalized ads" },
				{ "PrivacyPolicy.Denied.Window", "Warning: you will not be able to use the application if you decline! Continue?" },
				{ "PrivacyPolicy.Decline", "Decline" }
			}
        },
        {
            Language.Azerbaidjan, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Gizlilik siyasətini oxudum və qəbul etdim"},
                { "PrivacyPolicy.LostIntenetConnection", "Tətbiqin ilk başlanğıcında faktiki İstifadə Şərtlərini qəbul etməlisiniz. İnternet bağlantısı tələb olunur"},
                { "PrivacyPolicy.CheckConnection", "Əlaqəni yoxlayın"},
                { "PrivacyPolicy.Apply", "Qəbul edin"},
                { "PrivacyPolicy.PolicyButton", "Gizlilik Siyasəti"},
                { "PrivacyPolicy.Loading", "Yüklənir..."}
            }
        },
        {
            Language.Arabic, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "لقد قرأت سياسة الخصوصية وأوافق عليها"},
                { "PrivacyPolicy.LostIntenetConnection", "لبدء أول تطبيق ، يجب عليك قبول شروط الاستخدام الفعلية. الاتصال بالإنترنت مطلوب"},
                { "PrivacyPolicy.CheckConnection", "تحقق من اتصال"},
                { "PrivacyPolicy.Apply", "تقبل"},
                { "PrivacyPolicy.PolicyButton", "سياسة الخصوصية"},
                { "PrivacyPolicy.Loading", "جار التحميل..."}
            }
        },
        {
            Language.Vengerski, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Elolvastam és elfogadom az adatvédelmi politikát"},
                { "PrivacyPolicy.LostIntenetConnection", "Az alkalmazás első elindításakor el kell fogadnia az aktuális Felhasználási feltételeket. Internetkapcsolat szükséges"},
                { "PrivacyPolicy.CheckConnection", "Ellenőriz a kapcsolatot"},
                { "PrivacyPolicy.Apply", "Elfogad"},
                { "PrivacyPolicy.PolicyButton", "Adatvédelmi Politika"},
                { "PrivacyPolicy.Loading", "Betöltés..."}
            }
        },
        {
            Language.Vietnam, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Tôi đã đọc và chấp nhận chính sách bảo mật"},
                { "PrivacyPolicy.LostIntenetConnection", "Trong lần khởi chạy ứng dụng đầu tiên, bạn phải chấp nhận Điều khoản sử dụng thực tế. Kết nối Internet là bắt buộc"},
                { "PrivacyPolicy.CheckConnection", "Kiểm tra kết nối"},
                { "PrivacyPolicy.Apply", "Chấp nhận"},
                { "PrivacyPolicy.PolicyButton", "Chính sách bảo mật"},
                { "PrivacyPolicy.Loading", "Đang tải..."}
            }
        },
        {
            Language.Greek, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Έχω διαβάσει και αποδέχομαι την πολιτική απορρήτου"},
                { "PrivacyPolicy.LostIntenetConnection", "Κατά την πρώτη εκκίνηση της εφαρμογής, πρέπει να αποδεχτείτε τους συγκεκριμένους Όρους Χρήσης. Απαιτείται σύνδεση στο Internet"},
                { "PrivacyPolicy.CheckConnection", "Ελέγξτε τη σύνδεση"},
                { "PrivacyPolicy.Apply", "Αποδέχομαι"},
                { "PrivacyPolicy.PolicyButton", "Πολιτική απορρήτου"},
                { "PrivacyPolicy.Loading", "Φόρτωση..."}
            }
        },
        {
            Language.Ivrit, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "קראתי וקבלתי את מדיניות הפרטיות"},
                { "PrivacyPolicy.LostIntenetConnection", "עבור ההתחלה הראשונה של היישום, עליך לקבל את תנאי השימוש בפועל. נדרש חיבור לאינטרנט"},
                { "PrivacyPolicy.CheckConnection", "בדוק את החיבור"},
                { "PrivacyPolicy.Apply", "לְהַסכִּים"},
                { "PrivacyPolicy.PolicyButton", "מדיניות הפרטיות"},
                { "PrivacyPolicy.Loading", "טוען..."}
            }
        },
        {
            Language.Indonesian, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Saya telah membaca dan menerima kebijakan privasi"},
                { "PrivacyPolicy.LostIntenetConnection", "Pada peluncuran aplikasi pertama, Anda harus menerima Persyaratan Penggunaan yang sebenarnya. Koneksi internet diperlukan"},
                { "PrivacyPolicy.CheckConnection", "Periksakan koneksi"},
                { "PrivacyPolicy.Apply", "Menerima"},
                { "PrivacyPolicy.PolicyButton", "Kebijakan Privasi"},
                { "PrivacyPolicy.Loading", "Sedang dimuat..."}
            }
        },
        {
            Language.Spanish, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "He leído y acepto la política de privacidad"},
                { "PrivacyPolicy.LostIntenetConnection", "Para el primer inicio de la aplicación, debe aceptar los Términos de uso reales. Se requiere conexión a internet."},
                { "PrivacyPolicy.CheckConnection", "Verificar la conexión"},
                { "PrivacyPolicy.Apply", "Aceptar"},
                { "PrivacyPolicy.PolicyButton", "Política de Privacidad"},
                { "PrivacyPolicy.Loading", "Cargando..."},
				{ "PrivacyPolicy.PersonalAds", "Permitir los anuncios personalizados" },
				{ "PrivacyPolicy.Denied.Window", "Aviso: ¡Si declinas, no podrás utilizar la aplicación! ¿Continuar?" },
				{ "PrivacyPolicy.Decline", "Declinar" }
			}
        },
        {
            Language.Italian, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Ho letto e accetto l'informativa sulla privacy"},
                { "PrivacyPolicy.LostIntenetConnection", "Per il primo avvio dell'applicazione, è necessario accettare le condizioni d'uso effettive. Connessione Internet è richiesta."},
                { "PrivacyPolicy.CheckConnection", "Controllare la connessione"},
                { "PrivacyPolicy.Apply", "Accettare"},
                { "PrivacyPolicy.PolicyButton", "Politica di Riservatezza"},
                { "PrivacyPolicy.Loading", "Caricamento..."},
				{ "PrivacyPolicy.PersonalAds", "Consentire annunci personalizzati" },
				{ "PrivacyPolicy.Denied.Window", "Attenzione: non potrai utilizzare l'applicazione se rifiuti! Continuare?" },
				{ "PrivacyPolicy.Decline", "Rifiutare" }
			}
        },
        {
            Language.ChineseTraditional, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "我已閱讀並接受隱私政策"},
                { "PrivacyPolicy.LostIntenetConnection", "在第一次申請開始時，您必須接受實際的使用條款。 需要互聯網連接"},
                { "PrivacyPolicy.CheckConnection", "檢查連接"},
                { "PrivacyPolicy.Apply", "接受"},
                { "PrivacyPolicy.PolicyButton", "私隱政策"},
                { "PrivacyPolicy.Loading", "載入中..."}
            }
        },
        {
            Language.ChineeseSimplified, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "我已阅读并接受隐私政策"},
                { "PrivacyPolicy.LostIntenetConnection", "在第一次申请开始时，您必须接受实际的使用条款。 需要互联网连接"},
                { "PrivacyPolicy.CheckConnection", "检查连接"},
                { "PrivacyPolicy.Apply", "接受"},
                { "PrivacyPolicy.PolicyButton", "私隐政策"},
                { "PrivacyPolicy.Loading", "载入中..."}
            }
        },
        {
            Language.Korean, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "개인 정보 취급 방침을 읽고 동의합니다."},
                { "PrivacyPolicy.LostIntenetConnection", "처음으로 응용 프로그램을 시작하려면 실제 이용 약관에 동의해야합니다. 인터넷 연결 필요"},
                { "PrivacyPolicy.CheckConnection", "인터넷 연결 확인"},
                { "PrivacyPolicy.Apply", "동의"},
                { "PrivacyPolicy.PolicyButton", "개인 정보 정책"},
                { "PrivacyPolicy.Loading", "로드 중..."}
            }
        },
        {
            Language.Latvian, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Esmu izlasījis un piekrītu konfidencialitātes politikai"},
                { "PrivacyPolicy.LostIntenetConnection", "Lai sāktu pieteikumu pirmo reizi, jums ir jāpieņem faktiskie lietošanas noteikumi. "},
                { "PrivacyPolicy.CheckConnection", "Pārbaudiet savienojumu"},
                { "PrivacyPolicy.Apply", "Pieņemt"},
                { "PrivacyPolicy.PolicyButton", "Konfidencialitātes Politika"},
                { "PrivacyPolicy.Loading", "Ielādējas..."}
            }
        },
        {
            Language.Litva, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Aš perskaičiau ir priėmiau privatumo politiką"},
                { "PrivacyPolicy.LostIntenetConnection", "Norėdami pradėti programą pirmą kartą, turite priimti faktines naudojimo sąlygas. Reikalingas internetas"},
                { "PrivacyPolicy.CheckConnection", "Patikrinti ryšį"},
                { "PrivacyPolicy.Apply", "Priimti"},
                { "PrivacyPolicy.PolicyButton", "Privatumo politika"},
                { "PrivacyPolicy.Loading", "Kraunasi..."}
            }
        },
        {
            Language.Germany, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Ich habe die Datenschutzerklärung gelesen und akzeptiere sie"},
                { "PrivacyPolicy.LostIntenetConnection", "Für den ersten Start der Anwendung müssen Sie die aktuellen Nutzungsbedingungen akzeptieren. Internetverbindung erforderlich"},
                { "PrivacyPolicy.CheckConnection", "Verbindung prüfen"},
                { "PrivacyPolicy.Apply", "Akzeptieren"},
                { "PrivacyPolicy.PolicyButton", "Datenschutzbestimmungen"},
                { "PrivacyPolicy.Loading", "Wird geladen..."},
				{ "PrivacyPolicy.PersonalAds", "Personalisierte Anzeigen zulassen" },
				{ "PrivacyPolicy.Denied.Window", "Warnung: Sie können die Anwendung nicht verwenden, wenn Sie dies ablehnen. Fahren Sie fort?" },
				{ "PrivacyPolicy.Decline", "Ablehnen" }
			}
        },
        {
            Language.Niderland, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Ik heb gelezen en accepteer de privacybeleid"},
                { "PrivacyPolicy.LostIntenetConnection", "Voor de eerste start van de aanvraag moet u de eigenlijke gebruiksvoorwaarden accepteren. Internetverbinding vereist"},
                { "PrivacyPolicy.CheckConnection", "Controleren de internetverbinding"},
                { "PrivacyPolicy.Apply", "Accepteren"},
                { "PrivacyPolicy.PolicyButton", "Privacybeleid"},
                { "PrivacyPolicy.Loading", "Bezig met laden..."}
            }
        },
        {
            Language.Polish, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Przeczytałem i akceptuję politykę prywatności"},
                { "PrivacyPolicy.LostIntenetConnection", "Przy pierwszym uruchomieniu aplikacji należy zaakceptować aktualne warunki użytkowania. Wymagane połączenie internetowe"},
                { "PrivacyPolicy.CheckConnection", "Sprawdzać połączenie"},
                { "PrivacyPolicy.Apply", "Zaakceptować"},
                { "PrivacyPolicy.PolicyButton", "Polityka prywatności"},
                { "PrivacyPolicy.Loading", "Ładuję..."}
            }
        },
        {
            Language.Portuguese, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Eu li e aceito a política de privacidade"},
                { "PrivacyPolicy.LostIntenetConnection", "Para o primeiro início de aplicação, você deve aceitar os Condições de Utilização actuais. Ligação a Internet necessária"},
                { "PrivacyPolicy.CheckConnection", "Verificar a ligação"},
                { "PrivacyPolicy.Apply", "Aceitar"},
                { "PrivacyPolicy.PolicyButton", "Política de privacidade"},
                { "PrivacyPolicy.Loading", "Carregando..."},
				{ "PrivacyPolicy.PersonalAds", "Permitir anúncios personalizados" },
				{ "PrivacyPolicy.Denied.Window", "Aviso: você não poderá usar o aplicativo se declinar! Continuar?" },
				{ "PrivacyPolicy.Decline", "Declinar" }
			}
        },
        {
            Language.Romanian, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Am citit și accept politica de confidențialitate"},
                { "PrivacyPolicy.LostIntenetConnection", "La prima pornire a aplicației, trebuie să acceptați Condiţiile de Utilizare actuali. Este necesară conexiunea la Internet"},
                { "PrivacyPolicy.CheckConnection", "Verifica conexiunea"},
                { "PrivacyPolicy.Apply", "Accepta"},
                { "PrivacyPolicy.PolicyButton", "Politica de confidențialitate"},
                { "PrivacyPolicy.Loading", "Se incarca..."}
            }
        },
        {
            Language.Serbian, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Прочитао сам и прихватам политику приватности"},
                { "PrivacyPolicy.LostIntenetConnection", "За први почетак апликације морате прихватити стварне услове коришћења. Потребна је интернет веза"},
                { "PrivacyPolicy.CheckConnection", "Проверити интернет везу"},
                { "PrivacyPolicy.Apply", "Прихватити"},
                { "PrivacyPolicy.PolicyButton", "Политика приватности"},
                { "PrivacyPolicy.Loading", "Учитавање..."}
            }
        },
        {
            Language.Slovenia, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Prečítal som si a prijímam zásady ochrany osobných údajov"},
                { "PrivacyPolicy.LostIntenetConnection", "Pri prvom spustení aplikácie musíte akceptovať skutočné podmienky používania. Vyžaduje sa internetové pripojenie"},
                { "PrivacyPolicy.CheckConnection", "Skontrolovať pripojenie k internetu"},
                { "PrivacyPolicy.Apply", "Akceptovať"},
                { "PrivacyPolicy.PolicyButton", "Zásady ochrany osobných údajov"},
                { "PrivacyPolicy.Loading", "Načítava..."}
            }
        },
        {
            Language.Thai, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "ฉันได้อ่านและยอมรับนโยบายความเป็นส่วนตัวแล้ว"},
                { "PrivacyPolicy.LostIntenetConnection", "สำหรับการเริ่มต้นใช้งานครั้งแรกคุณต้องยอมรับข้อกำหนดในการให้บริการที่แท้จริง. ต้องการการเชื่อมต่ออินเทอร์เน็ต"},
                { "PrivacyPolicy.CheckConnection", "ตรวจสอบการเชื่อมต่อ"},
                { "PrivacyPolicy.Apply", "ยอมรับ"},
                { "PrivacyPolicy.PolicyButton", "นโยบายส่วนบุคคล"},
                { "PrivacyPolicy.Loading", "กำลังโหลด..."}
            }
        },
        {
            Language.Turkish, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Gizlilik politikasını okudum ve kabul ediyorum"},
                { "PrivacyPolicy.LostIntenetConnection", "Uygulamanın ilk başlangıcı için, gerçek Kullanım Şartlarını kabul etmelisiniz. Internet bağlantısı gerekli"},
                { "PrivacyPolicy.CheckConnection", "İnternet bağlantısını kontrol et"},
                { "PrivacyPolicy.Apply", "Kabul etmek"},
                { "PrivacyPolicy.PolicyButton", "Gizlilik Politikası"},
                { "PrivacyPolicy.Loading", "Yükleniyor..."}
            }
        },
        {
            Language.French, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "J'ai lu et accepté la Politique de confidentialité"},
                { "PrivacyPolicy.LostIntenetConnection", "Pour le premier démarrage de l'application, vous devez accepter les Conditions d'utilisation réelles. Connexion Internet requise"},
                { "PrivacyPolicy.CheckConnection", "Vérifier la connexion internet"},
                { "PrivacyPolicy.Apply", "Accepter"},
                { "PrivacyPolicy.PolicyButton", "Politique de Confidentialité"},
                { "PrivacyPolicy.Loading", "Chargement..."},
				{ "PrivacyPolicy.PersonalAds", "Autoriser des annonces personnalisées" },
				{ "PrivacyPolicy.Denied.Window", "Attention: Si vous déclinez, vous ne pourrez pas utiliser l'application! Continuer?" },
				{ "PrivacyPolicy.Decline", "Décliner" }
			}
        },
        {
            Language.Hindi, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "मैंने गोपनियता की नीति पढ़ कर स्वीकृत कर लिया है"},
                { "PrivacyPolicy.LostIntenetConnection", "आवेदन की पहली शुरुआत पर, आपको उपयोग की वास्तविक शर्तों को स्वीकार करना होगा। इंटरनेट कनेक्शन की आवश्यकता है"},
                { "PrivacyPolicy.CheckConnection", "कनेक्शन की जांच करने के लिए"},
                { "PrivacyPolicy.Apply", "स्वीकार करना"},
                { "PrivacyPolicy.PolicyButton", "गोपनीयता नीति"},
                { "PrivacyPolicy.Loading", "लोड हो रहा है..."}
            }
        },
        {
            Language.Horvatski, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Pročitao sam i prihvaćam pravila o privatnosti"},
                { "PrivacyPolicy.LostIntenetConnection", "Pri prvom pokretanju aplikacije morate prihvatiti stvarne Uvjeti Korištenja. Potrebna je internetska veza"},
                { "PrivacyPolicy.CheckConnection", "Provjeriti vezu"},
                { "PrivacyPolicy.Apply", "Prihvatiti"},
                { "PrivacyPolicy.PolicyButton", "Pravila o privatnosti"},
                { "PrivacyPolicy.Loading", "Učitava..."}
            }
        },
        {
            Language.Czhech, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Přečetl(a) jsem a přijímám Dohodu o ochraně osobních údajů"},
                { "PrivacyPolicy.LostIntenetConnection", "Po instalaci a prvním spuštění aplikace budete muset odsouhlasit Podmínky použití. Vyžaduje internetové připojení"},
                { "PrivacyPolicy.CheckConnection", "Zkontrolujte připojení"},
                { "PrivacyPolicy.Apply", "Příjmout"},
                { "PrivacyPolicy.PolicyButton", "Dohoda o ochraně osobních údajů"},
                { "PrivacyPolicy.Loading", "Načítání..."}
            }
        },
        {
            Language.Sweden, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Jag har läst och accepterat integritetsskyddspolicy"},
                { "PrivacyPolicy.LostIntenetConnection", "För den första starten av app måste du acceptera de faktiska Användarvillkoren. Internetanslutning krävs"},
                { "PrivacyPolicy.CheckConnection", "Kontrollera anslutningen"},
                { "PrivacyPolicy.Apply", "Acceptera"},
                { "PrivacyPolicy.PolicyButton", "Integritetsskyddspolicy"},
                { "PrivacyPolicy.Loading", "Laddas..."}
            }
        },
        {
            Language.Estonian, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "Olen lugenud ja nõustun privaatsuspoliitikat"},
                { "PrivacyPolicy.LostIntenetConnection", "Rakenduse esimesel käivitamisel peate nõustuma tegeliku Kasutamise Tingimusi. Interneti-ühendus on nõutav"},
                { "PrivacyPolicy.CheckConnection", "Kontrollima ühendust"},
                { "PrivacyPolicy.Apply", "Nõustuma"},
                { "PrivacyPolicy.PolicyButton", "Privaatsuspoliitika"},
                { "PrivacyPolicy.Loading", "Laadimine..."}
            }
        },
        {
            Language.Japan, new Dictionary<string, string>()
            {
                { "PrivacyPolicy.PolicyText", "私はプライバシーポリシーを読んで同意しました。"},
                { "PrivacyPolicy.LostIntenetConnection", "アプリの最初の起動時には、現在の使用条件に同意する必要があります。インターネット接続が必要です。"},
                { "PrivacyPolicy.CheckConnection", "接続の確認"},
                { "PrivacyPolicy.Apply", "同意"},
                { "PrivacyPolicy.PolicyButton", "プライバシーポリシー"},
                { "PrivacyPolicy.Loading", "読み込んでいます..."}
            }
        }
    };

	/// <summary>
	/// Returns the string for key in the active language. A hit returns the table entry. A miss
	/// returns the English entry, and a miss in English as well returns string.Empty, so a normal
	/// call never yields null. A null key makes the dictionary indexer throw ArgumentNullException
	/// inside both try blocks, so it also ends as string.Empty, after two log lines.
	/// </summary>
	public static string GetTextValue(string key)
	{

		// Detection runs before the lookup, so even the very first request is answered in the
		// device language rather than the English default.
		if (!LanguageDefined)
		{
			// Each branch reads Application.systemLanguage afresh and compares it with one
			// SystemLanguage value; the first equal branch wins. Platform languages without a
			// table of their own, such as Afrikaans, Basque or Danish, are sent to English
			// explicitly. That is the same result the final else gives any value not listed.
			if (Application.systemLanguage == SystemLanguage.Russian)
			{
				activeLanguage = Language.Russian;
			}
			else if (Application.systemLanguage == SystemLanguage.Afrikaans)
			{
				activeLanguage = Language.English;
			}
			else if (Application.systemLanguage == SystemLanguage.Arabic)
			{
				activeLanguage = Language.Arabic;
			}
			else if (Application.systemLanguage == SystemLanguage.Basque)
			{
				activeLanguage = Language.English;
			}
			else if (Application.systemLanguage == SystemLanguage.Belarusian)
			{
				activeLanguage = Language.English;
			}
			else if (Application.systemLanguage == SystemLanguage.Bulgarian)
			{
				activeLanguage = Language.English;
			}
			else if (Application.systemLanguage == SystemLanguage.Catalan)
			{
				activeLanguage = Language.English;
			}
			else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
			{
				// The platform's simplified and traditional Chinese go to separate tables. The
				// traditional one carries the value 31.
				activeLanguage = Language.ChineeseSimplified;
			}
			else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
			{
				activeLanguage = Language.ChineseTraditional;
			}
			else if (Application.systemLanguage == SystemLanguage.Czech)
			{
				activeLanguage = Language.Czhech;
			}
			else if (Application.systemLanguage == SystemLanguage.Danish)
			{
				activeLanguage = Language.English;
			}
			else if (Application.systemLanguage == SystemLanguage.Dutch)
			{
				activeLanguage = Language.Niderland;
			}
			else if (Application.systemLanguage == SystemLanguage.Estonian)
			{
				activeLanguage = Language.Estonian;
			}
			else if (Application.systemLanguage == SystemLanguage.Faroese)
			{
				activeLanguage = Language.English;
			}
			else if (Application.systemLanguage == SystemLanguage.Finnish)
			{
				activeLanguage = Language.English;
			}
			else if (Application.systemLanguage == SystemLanguage.French)
			{
				activeLanguage = Language.French;
			}
			else if (Application.systemLanguage == SystemLanguage.German)
			{
				activeLanguage = Language.Germany;
			}
			else if (Application.systemLanguage == SystemLanguage.Greek)
			{
				activeLanguage = Language.Greek;
			}
			else if (Application.systemLanguage == SystemLanguage.Hebrew)
			{
				// Hebrew is paired with the Ivrit member, and Hungarian, next, with Vengerski;
				// matching is by platform value, never by member name.
				activeLanguage = Language.Ivrit;
			}
			else if (Application.systemLanguage == SystemLanguage.Hungarian)
			{
				activeLanguage = Language.Vengerski;
			}
			else if (Application.systemLanguage == SystemLanguage.Icelandic)
			{
				activeLanguage = Language.English;
			}
			else if (Application.systemLanguage == SystemLanguage.Indonesian)
			{
				activeLanguage = Language.Indonesian;
			}
			else if (Application.systemLanguage == SystemLanguage.Italian)
			{
				activeLanguage = Language.Italian;
			}
			else if (Application.systemLanguage == SystemLanguage.Japanese)
			{
				activeLanguage = Language.Japan;
			}
			else if (Application.systemLanguage == SystemLanguage.Korean)
			{
				activeLanguage = Language.Korean;
			}
			else if (Application.systemLanguage == SystemLanguage.Latvian)
			{
				activeLanguage = Language.Latvian;
			}
			else if (Application.systemLanguage == SystemLanguage.Lithuanian)
			{
				activeLanguage = Language.Litva;
			}
			else if (Application.systemLanguage == SystemLanguage.Norwegian)
			{
				activeLanguage = Language.English;
			}
			else if (Application.systemLanguage == SystemLanguage.Polish)
			{
				activeLanguage = Language.Polish;
			}
			else if (Application.systemLanguage == SystemLanguage.Portuguese)
			{
				activeLanguage = Language.Portuguese;
			}
			else if (Application.systemLanguage == SystemLanguage.Romanian)
			{
				activeLanguage = Language.Romanian;
			}
			else if (Application.systemLanguage == SystemLanguage.SerboCroatian)
			{
				// SerboCroatian selects the Serbian table, whose strings are in Cyrillic script.
				activeLanguage = Language.Serbian;
			}
			else if (Application.systemLanguage == SystemLanguage.Slovak)
			{
				// Slovak is paired with the Language.Slovenia member. Slovenian is handled
				// separately two branches below and gets English.
				activeLanguage = Language.Slovenia;
			}
			else if (Application.systemLanguage == SystemLanguage.Slovenian)
			{
				activeLanguage = Language.English;
			}
			else if (Application.systemLanguage == SystemLanguage.Spanish)
			{
				activeLanguage = Language.Spanish;
			}
			else if (Application.systemLanguage == SystemLanguage.Swedish)
			{
				activeLanguage = Language.Sweden;
			}
			else if (Application.systemLanguage == SystemLanguage.Thai)
			{
				activeLanguage = Language.Thai;
			}
			else if (Application.systemLanguage == SystemLanguage.Turkish)
			{
				activeLanguage = Language.Turkish;
			}
			else if (Application.systemLanguage == SystemLanguage.Ukrainian)
			{
				// Ukrainian has no table of its own and is served the Russian strings, including
				// the three keys that only seven languages define.
				activeLanguage = Language.Russian;
			}
			else if (Application.systemLanguage == SystemLanguage.Vietnamese)
			{
				activeLanguage = Language.Vietnam;
			}
			else
			{
				// Reached for any SystemLanguage value not tested above, including Unknown. No
				// branch selects Azerbaidjan, Hindi or Horvatski, so those tables are reached only
				// when activeLanguage is assigned after detection, or when they are passed to
				// GetTextValueForLanguage.
				activeLanguage = Language.English;
			}
			// Marks detection as done. From here on, activeLanguage changes only by direct
			// assignment, and later calls go straight to the lookup.
			LanguageDefined = true;
		}
		
        // This initial value never reaches the caller: either the lookup or the English fallback
        // always assigns result before the return.
        string result = string.Empty;
		// Misses are detected by letting the indexer throw rather than by probing with
		// TryGetValue, so each miss costs an exception and a log line.
		try
		{
			// Two-step lookup. The outer indexer would throw only for a Language value with no
			// table; every declared member has one, so this can happen only for a value cast from
			// an out-of-range integer. The inner indexer throws KeyNotFoundException when that
			// language lacks key.
			result = _localizedTexts[activeLanguage][key];
		}
		catch (Exception ex)
		{
			// Only the stack trace is logged, not the exception message, so the log line names
			// neither the missing key nor the language.
			Debug.Log(ex.StackTrace.ToString());
			// Retries in English without touching activeLanguage, so the next call tries the
			// active language first again. If English fails too, the call returns string.Empty
			// after logging a second time.
			result = GetTextValueForLanguage(key, Language.English);
		}
		
		return result;
	}
	
	/// <summary>
	/// Looks up key in a language the caller chooses. Unlike GetTextValue, it neither runs
	/// detection nor reads or changes activeLanguage or LanguageDefined, and it has no further
	/// fallback, so any miss gives string.Empty. For example, Hindi with PrivacyPolicy.PersonalAds
	/// returns an empty string, because Hindi's table holds only six keys.
	/// </summary>
	public static string GetTextValueForLanguage(string key, Language lang)
	{
		// Kept whenever the lookup below throws, so a caller cannot tell a missing entry from an
		// entry whose text is empty.
		string result = string.Empty;
		try
		{
			// Throws for an unknown language value, a key absent from that language's table, or a
			// null key; each case lands in the catch below.
			result = _localizedTexts[lang][key];
		}
		catch (Exception ex)
		{
			// The exception is logged and then swallowed, never rethrown, so a bad key or language
			// does not escape this method. GetTextValue relies on this when it uses this method as
			// its English fallback.
			Debug.Log(ex.StackTrace.ToString());
		}
		return result;
	}
}
