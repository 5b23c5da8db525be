#pragma warning disable 1591

namespace telrero {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.1.0.11")]
    public partial class Resource {
        
        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
        
		public class Drawable {
			
			public const int abc_ab_share_pack_mtrl_alpha = 2131165190;
			
			public const int abc_action_bar_item_background_material = 2131165191;
			
			public const int abc_btn_borderless_material = 2131165192;
			
			public const int abc_btn_check_material = 2131165193;
			
			public const int abc_btn_check_material_anim = 2131165194;
			
			public const int abc_btn_check_to_on_mtrl_000 = 2131165195;
			
			public const int abc_btn_check_to_on_mtrl_015 = 2131165196;
			
			public const int abc_btn_colored_material = 2131165197;
			
			public const int abc_btn_default_mtrl_shape = 2131165198;
			
			public const int abc_btn_radio_material = 2131165199;
			
			public const int abc_btn_radio_material_anim = 2131165200;
			
			public const int abc_btn_radio_to_on_mtrl_000 = 2131165201;
			
			public const int abc_btn_radio_to_on_mtrl_015 = 2131165202;
			
			public const int abc_btn_switch_to_on_mtrl_00001 = 2131165203;
			
			public const int abc_btn_switch_to_on_mtrl_00012 = 2131165204;
			
			public const int abc_cab_background_internal_bg = 2131165205;
			
			public const int abc_cab_background_top_material = 2131165206;
			
			public const int abc_cab_background_top_mtrl_alpha = 2131165207;
			
			public const int abc_control_background_material = 2131165208;
			
			public const int abc_dialog_material_background = 2131165209;
			
			public const int abc_edit_text_material = 2131165210;
			
			public const int abc_ic_ab_back_material = 2131165211;
			
			public const int abc_ic_arrow_drop_right_black_24dp = 2131165212;
			
			public const int abc_ic_clear_material = 2131165213;
			
			public const int abc_ic_commit_search_api_mtrl_alpha = 2131165214;
			
			public const int abc_ic_go_search_api_material = 2131165215;
			
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2131165216;
			
			public const int abc_ic_menu_cut_mtrl_alpha = 2131165217;
			
			public const int abc_ic_menu_overflow_material = 2131165218;
			
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2131165219;
			
			public const int abc_ic_menu_selectall_mtrl_alpha = 2131165220;
			
			public const int abc_ic_menu_share_mtrl_alpha = 2131165221;
			
			public const int abc_ic_search_api_material = 2131165222;
			
			public const int abc_ic_star_black_16dp = 2131165223;
			
			public const int abc_ic_star_black_36dp = 2131165224;
			
			public const int abc_ic_star_black_48dp = 2131165225;
			
			public const int abc_ic_star_half_black_16dp = 2131165226;
			
			public const int abc_ic_star_half_black_36dp = 2131165227;
			
			public const int abc_ic_star_half_black_48dp = 2131165228;
			
			public const int abc_ic_voice_search_api_material = 2131165229;
			
			public const int abc_item_background_holo_dark = 2131165230;
			
			public const int abc_item_background_holo_light = 2131165231;
			
			public const int abc_list_divider_material = 2131165232;
			
			public const int abc_list_divider_mtrl_alpha = 2131165233;
			
			public const int abc_list_focused_holo = 2131165234;
			
			public const int abc_list_longpressed_holo = 2131165235;
			
			public const int abc_list_pressed_holo_dark = 2131165236;
			
			public const int abc_list_pressed_holo_light = 2131165237;
			
			public const int abc_list_selector_background_transition_holo_dark = 2131165238;
			
			public const int abc_list_selector_background_transition_holo_light = 2131165239;
			
			public const int abc_list_selector_disabled_holo_dark = 2131165240;
			
			public const int abc_list_selector_disabled_holo_light = 2131165241;
			
			public const int abc_list_selector_holo_dark = 2131165242;
			
			public const int abc_list_selector_holo_light = 2131165243;
			
			public const int abc_menu_hardkey_panel_mtrl_mult = 2131165244;
			
			public const int abc_popup_background_mtrl_mult = 2131165245;
			
			public const int abc_ratingbar_indicator_material = 2131165246;
			
			public const int abc_ratingbar_material = 2131165247;
			
			public const int abc_ratingbar_small_material = 2131165248;
			
			public const int abc_scrubber_control_off_mtrl_alpha = 2131165249;
			
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2131165250;
			
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2131165251;
			
			public const int abc_scrubber_primary_mtrl_alpha = 2131165252;
			
			public const int abc_scrubber_track_mtrl_alpha = 2131165253;
			
			public const int abc_seekbar_thumb_material = 2131165254;
			
			public const int abc_seekbar_tick_mark_material = 2131165255;
			
			public const int abc_seekbar_track_material = 2131165256;
			
			public const int abc_spinner_mtrl_am_alpha = 2131165257;
			
			public const int abc_spinner_textfield_background_material = 2131165258;
			
			public const int abc_switch_thumb_material = 2131165259;
			
			public const int abc_switch_track_mtrl_alpha = 2131165260;
			
			public const int abc_tab_indicator_material = 2131165261;
			
			public const int abc_tab_indicator_mtrl_alpha = 2131165262;
			
			public const int abc_textfield_activated_mtrl_alpha = 2131165270;
			
			public const int abc_textfield_default_mtrl_alpha = 2131165271;
			
			public const int abc_textfield_search_activated_mtrl_alpha = 2131165272;
			
			public const int abc_textfield_search_default_mtrl_alpha = 2131165273;
			
			public const int abc_textfield_search_material = 2131165274;
			
			public const int abc_text_cursor_material = 2131165263;
			
			public const int abc_text_select_handle_left_mtrl_dark = 2131165264;
			
			public const int abc_text_select_handle_left_mtrl_light = 2131165265;
			
			public const int abc_text_select_handle_middle_mtrl_dark = 2131165266;
			
			public const int abc_text_select_handle_middle_mtrl_light = 2131165267;
			
			public const int abc_text_select_handle_right_mtrl_dark = 2131165268;
			
			public const int abc_text_select_handle_right_mtrl_light = 2131165269;
			
			public const int abc_vector_test = 2131165275;
			
			public const int avd_hide_password = 2131165276;
			
			public const int avd_show_password = 2131165277;
			
			public const int btnDefaultColor = 2131165287;
			
			public const int btnOnClick = 2131165288;
			
			public const int btn_checkbox_checked_mtrl = 2131165278;
			
			public const int btn_checkbox_checked_to_unchecked_mtrl_animation = 2131165279;
			
			public const int btn_checkbox_unchecked_mtrl = 2131165280;
			
			public const int btn_checkbox_unchecked_to_checked_mtrl_animation = 2131165281;
			
			public const int btn_Click = 2131165282;
			
			public const int btn_radio_off_mtrl = 2131165283;
			
			public const int btn_radio_off_to_on_mtrl_animation = 2131165284;
			
			public const int btn_radio_on_mtrl = 2131165285;
			
			public const int btn_radio_on_to_off_mtrl_animation = 2131165286;
			
			public const int common_full_open_on_phone = 2131165289;
			
			public const int common_google_signin_btn_icon_dark = 2131165290;
			
			public const int common_google_signin_btn_icon_dark_focused = 2131165291;
			
			public const int common_google_signin_btn_icon_dark_normal = 2131165292;
			
			public const int common_google_signin_btn_icon_dark_normal_background = 2131165293;
			
			public const int common_google_signin_btn_icon_disabled = 2131165294;
			
			public const int common_google_signin_btn_icon_light = 2131165295;
			
			public const int common_google_signin_btn_icon_light_focused = 2131165296;
			
			public const int common_google_signin_btn_icon_light_normal = 2131165297;
			
			public const int common_google_signin_btn_icon_light_normal_background = 2131165298;
			
			public const int common_google_signin_btn_text_dark = 2131165299;
			
			public const int common_google_signin_btn_text_dark_focused = 2131165300;
			
			public const int common_google_signin_btn_text_dark_normal = 2131165301;
			
			public const int common_google_signin_btn_text_dark_normal_background = 2131165302;
			
			public const int common_google_signin_btn_text_disabled = 2131165303;
			
			public const int common_google_signin_btn_text_light = 2131165304;
			
			public const int common_google_signin_btn_text_light_focused = 2131165305;
			
			public const int common_google_signin_btn_text_light_normal = 2131165306;
			
			public const int common_google_signin_btn_text_light_normal_background = 2131165307;
			
			public const int design_bottom_navigation_item_background = 2131165308;
			
			public const int design_fab_background = 2131165309;
			
			public const int design_ic_visibility = 2131165310;
			
			public const int design_ic_visibility_off = 2131165311;
			
			public const int design_password_eye = 2131165312;
			
			public const int design_snackbar_background = 2131165313;
			
			public const int googleg_disabled_color_18 = 2131165314;
			
			public const int googleg_standard_color_18 = 2131165315;
			
			public const int ic_launcher = 2131165316;
			
			public const int ic_mtrl_chip_checked_black = 2131165317;
			
			public const int ic_mtrl_chip_checked_circle = 2131165318;
			
			public const int ic_mtrl_chip_close_circle = 2131165319;
			
			public const int imgActivos = 2131165320;
			
			public const int imgActivosLeve = 2131165321;
			
			public const int imgAdministracion = 2131165322;
			
			public const int imgAgregar1 = 2131165323;
			
			public const int imgAnterior = 2131165324;
			
			public const int imgArticulos = 2131165325;
			
			public const int imgClientes = 2131165326;
			
			public const int imgCodBarra = 2131165327;
			
			public const int imgCodigoPago = 2131165328;
			
			public const int imgConexionLocal = 2131165329;
			
			public const int imgConexionRemota = 2131165330;
			
			public const int imgConfig = 2131165331;
			
			public const int imgContadores = 2131165332;
			
			public const int imgCosultaVentas = 2131165333;
			
			public const int imgCuenta = 2131165334;
			
			public const int imgCuentaOn = 2131165335;
			
			public const int imgEfectivo = 2131165336;
			
			public const int imgEfectivoOn = 2131165337;
			
			public const int imgEnviados = 2131165338;
			
			public const int imgError = 2131165339;
			
			public const int imgFactura = 2131165340;
			
			public const int imgIcono = 2131165341;
			
			public const int imgImagenArticulos = 2131165342;
			
			public const int imgInactivos = 2131165343;
			
			public const int imgInfo = 2131165344;
			
			public const int imgMensajeAdvertencia = 2131165345;
			
			public const int imgMensajeError = 2131165346;
			
			public const int imgMensajeInformacion = 2131165347;
			
			public const int imgMostrarTodo = 2131165348;
			
			public const int imgPagos = 2131165349;
			
			public const int imgPagosPendiente = 2131165350;
			
			public const int imgPendientes = 2131165351;
			
			public const int imgPendientes2 = 2131165352;
			
			public const int imgReporteVisita = 2131165353;
			
			public const int imgSiguiente = 2131165354;
			
			public const int imgTareas = 2131165355;
			
			public const int imgTarjeta = 2131165356;
			
			public const int imgTarjetaOn = 2131165357;
			
			public const int imgUbicacion = 2131165358;
			
			public const int imgWarning = 2131165359;
			
			public const int mtrl_snackbar_background = 2131165360;
			
			public const int mtrl_tabs_default_indicator = 2131165361;
			
			public const int navigation_empty_icon = 2131165362;
			
			public const int notification_action_background = 2131165363;
			
			public const int notification_bg = 2131165364;
			
			public const int notification_bg_low = 2131165365;
			
			public const int notification_bg_low_normal = 2131165366;
			
			public const int notification_bg_low_pressed = 2131165367;
			
			public const int notification_bg_normal = 2131165368;
			
			public const int notification_bg_normal_pressed = 2131165369;
			
			public const int notification_icon_background = 2131165370;
			
			public const int notification_template_icon_bg = 2131165371;
			
			public const int notification_template_icon_low_bg = 2131165372;
			
			public const int notification_tile_bg = 2131165373;
			
			public const int notify_panel_notification_icon_bg = 2131165374;
			
			public const int Tema1 = 2131165375;
			
			public const int tooltip_frame_dark = 2131165376;
			
			public const int tooltip_frame_light = 2131165377;
			
			public const int advertencia = 2131165378;
			
			public const int cuenta = 2131165379;
			
			public const int cuentac = 2131165380;
			
			public const int CuentaRoja = 2131165381;
			
			public const int CuentaRojaClara = 2131165382;
			
			public const int DineroRojo = 2131165383;
			
			public const int DineroRojoClara = 2131165384;
			
			public const int efectivo = 2131165385;
			
			public const int efectivoapagado = 2131165386;
			
			public const int error = 2131165387;
			
			public const int Fase1criterios = 2131165388;
			
			public const int icon_pendientes = 2131165389;
			
			public const int ok = 2131165390;
			
			public const int tarjeta = 2131165391;
			
			public const int tarjeta_apagado = 2131165392;
			
			public const int TarjetaVerde = 2131165393;
			
			public const int TarjetaVerdeClara = 2131165394;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			public const int accessibility_action_clickable_span = 2131230727;
			public const int accessibility_custom_action_0 = 2131230728;
			public const int accessibility_custom_action_1 = 2131230729;
			public const int accessibility_custom_action_10 = 2131230730;
			public const int accessibility_custom_action_11 = 2131230731;
			public const int accessibility_custom_action_12 = 2131230732;
			public const int accessibility_custom_action_13 = 2131230733;
			public const int accessibility_custom_action_14 = 2131230734;
			public const int accessibility_custom_action_15 = 2131230735;
			public const int accessibility_custom_action_16 = 2131230736;
			public const int accessibility_custom_action_17 = 2131230737;
			public const int accessibility_custom_action_18 = 2131230738;
			public const int accessibility_custom_action_19 = 2131230739;
			public const int accessibility_custom_action_2 = 2131230740;
			public const int accessibility_custom_action_20 = 2131230741;
			public const int accessibility_custom_action_21 = 2131230742;
			public const int accessibility_custom_action_22 = 2131230743;
			public const int accessibility_custom_action_23 = 2131230744;
			public const int accessibility_custom_action_24 = 2131230745;
			public const int accessibility_custom_action_25 = 2131230746;
			public const int accessibility_custom_action_26 = 2131230747;
			public const int accessibility_custom_action_27 = 2131230748;
			public const int accessibility_custom_action_28 = 2131230749;
			public const int accessibility_custom_action_29 = 2131230750;
			public const int accessibility_custom_action_3 = 2131230751;
			public const int accessibility_custom_action_30 = 2131230752;
			public const int accessibility_custom_action_31 = 2131230753;
			public const int accessibility_custom_action_4 = 2131230754;
			public const int accessibility_custom_action_5 = 2131230755;
			public const int accessibility_custom_action_6 = 2131230756;
			public const int accessibility_custom_action_7 = 2131230757;
			public const int accessibility_custom_action_8 = 2131230758;
			public const int accessibility_custom_action_9 = 2131230759;
			public const int action0 = 2131230760;
			public const int actions = 2131230778;
			public const int action_bar = 2131230761;
			public const int action_bar_activity_content = 2131230762;
			public const int action_bar_container = 2131230763;
			public const int action_bar_root = 2131230764;
			public const int action_bar_spinner = 2131230765;
			public const int action_bar_subtitle = 2131230766;
			public const int action_bar_title = 2131230767;
			public const int action_container = 2131230768;
			public const int action_context_bar = 2131230769;
			public const int action_divider = 2131230770;
			public const int action_image = 2131230771;
			public const int action_menu_divider = 2131230772;
			public const int action_menu_presenter = 2131230773;
			public const int action_mode_bar = 2131230774;
			public const int action_mode_bar_stub = 2131230775;
			public const int action_mode_close_button = 2131230776;
			public const int action_text = 2131230777;
			public const int activity_chooser_view_content = 2131230779;
			public const int add = 2131230780;
			public const int adjust_height = 2131230781;
			public const int adjust_width = 2131230782;
			public const int alertTitle = 2131230783;
			public const int all = 2131230784;
			public const int ALT = 2131230720;
			public const int always = 2131230785;
			public const int async = 2131230786;
			public const int auto = 2131230787;
			public const int beginning = 2131230788;
			public const int blocking = 2131230789;
			public const int bottom = 2131230790;
			public const int bottomtab_navarea = 2131230791;
			public const int bottomtab_tabbar = 2131230792;
			public const int browser_actions_header_text = 2131230793;
			public const int browser_actions_menu_item_icon = 2131230794;
			public const int browser_actions_menu_item_text = 2131230795;
			public const int browser_actions_menu_items = 2131230796;
			public const int browser_actions_menu_view = 2131230797;
			public const int btnAbonar = 2131230798;
			public const int btnAbonarTodo = 2131230799;
			public const int btnActualizacion = 2131230800;
			public const int btnAgregarCelulares = 2131230801;
			public const int btnAgregarCliente = 2131230802;
			public const int btnAgregarContador = 2131230803;
			public const int btnAgregarEmpresa = 2131230804;
			public const int btnBloqueados = 2131230805;
			public const int btnBloquear = 2131230806;
			public const int btnBloquearSistema = 2131230807;
			public const int btnBuscar = 2131230808;
			public const int btnBuscarCliente = 2131230809;
			public const int btnBuscarClienteVisita = 2131230810;
			public const int btnCajaMontos = 2131230811;
			public const int btnCancelar = 2131230812;
			public const int btnCancelarPago = 2131230813;
			public const int btnCancelarVolver = 2131230814;
			public const int btnChat = 2131230815;
			public const int btnComenzar = 2131230816;
			public const int btnConfirmarPago = 2131230817;
			public const int btnConsultarStock = 2131230818;
			public const int btnContadores = 2131230819;
			public const int btnContinuar = 2131230820;
			public const int btnCopiarCodigo = 2131230821;
			public const int btnDescargar = 2131230822;
			public const int btnEliminar = 2131230823;
			public const int btnEnviado = 2131230824;
			public const int btnEnviar = 2131230825;
			public const int btnEnviarReporte = 2131230826;
			public const int btnEscanear = 2131230827;
			public const int btnFinalizado = 2131230828;
			public const int btnFinalizar = 2131230829;
			public const int btnFinalizarCarga = 2131230830;
			public const int btnGenerarCodigo = 2131230831;
			public const int btnGuardar = 2131230832;
			public const int btnGuardarCambios = 2131230833;
			public const int btnGuardarContador = 2131230834;
			public const int btnGuardarRF = 2131230835;
			public const int btnImagen1 = 2131230836;
			public const int btnImagen2 = 2131230837;
			public const int btnImagen3 = 2131230838;
			public const int btnImagen4 = 2131230839;
			public const int btnIniciar = 2131230840;
			public const int btnMontos = 2131230841;
			public const int btnMostrarComprobante = 2131230842;
			public const int btnMostrarEnMapa = 2131230843;
			public const int btnMostrarMas = 2131230844;
			public const int btnNuevaActividad = 2131230845;
			public const int btnNuevaFamilia = 2131230846;
			public const int btnNuevaMedida = 2131230847;
			public const int btnNuevoColor = 2131230848;
			public const int btnNuevoGrupoMedida = 2131230849;
			public const int btnNuevoRubro = 2131230850;
			public const int btnObtenerIp = 2131230851;
			public const int btnPagoBonificado = 2131230852;
			public const int btnPagos = 2131230853;
			public const int btnPendiente = 2131230854;
			public const int btnProbarRed = 2131230855;
			public const int btnProbarServidor = 2131230856;
			public const int btnRecibido = 2131230857;
			public const int btnReimprimir = 2131230858;
			public const int btnSaldaFactura = 2131230859;
			public const int btnSincronizar = 2131230860;
			public const int btnTomarFoto = 2131230861;
			public const int btnValidarCuit = 2131230862;
			public const int btnVerCaja = 2131230863;
			public const int btnVerCelulares = 2131230864;
			public const int btnVerEmpresa = 2131230865;
			public const int btnVerPagos = 2131230866;
			public const int btnVolver = 2131230867;
			public const int btnVolverAE = 2131230868;
			public const int btnVolverSincronizar = 2131230869;
			public const int buttonPanel = 2131230870;
			public const int cancel_action = 2131230871;
			public const int center = 2131230872;
			public const int center_horizontal = 2131230873;
			public const int center_vertical = 2131230874;
			public const int chbAbonoParcial = 2131230875;
			public const int chbAbonoTotal = 2131230876;
			public const int chbArticulosSeparados = 2131230877;
			public const int chbBlanco = 2131230878;
			public const int chbBusquedaNumerico = 2131230879;
			public const int chbCompras = 2131230880;
			public const int chbEgresos = 2131230881;
			public const int chbElectronica = 2131230882;
			public const int chbFiltroUsuario = 2131230883;
			public const int chbImprimir = 2131230884;
			public const int chbImprimirComprobante = 2131230885;
			public const int chbIngresos = 2131230886;
			public const int chbMostarVentas = 2131230887;
			public const int chbMostrarRemitos = 2131230888;
			public const int chbNotaCreditos = 2131230889;
			public const int chbOrdenarActivo = 2131230890;
			public const int chbOrdenarLista = 2131230891;
			public const int chbPrecioLista1 = 2131230892;
			public const int chbPrecioLista2 = 2131230893;
			public const int chbPrecioLista2Activo = 2131230894;
			public const int chbPuntoDecimal = 2131230895;
			public const int chbRecordarme = 2131230896;
			public const int chbServidor1 = 2131230897;
			public const int chbServidor2 = 2131230898;
			public const int chbSoloFacturaElectronic = 2131230899;
			public const int chbTurno = 2131230900;
			public const int checkbox = 2131230901;
			public const int @checked = 2131230902;
			public const int chronometer = 2131230903;
			public const int clip_horizontal = 2131230904;
			public const int clip_vertical = 2131230905;
			public const int collapseActionView = 2131230906;
			public const int ConfiguracionIpServidor = 2131230722;
			public const int container = 2131230907;
			public const int content = 2131230908;
			public const int contentFrame = 2131230909;
			public const int contentPanel = 2131230910;
			public const int coordinator = 2131230911;
			public const int CTRL = 2131230721;
			public const int custom = 2131230912;
			public const int customPanel = 2131230913;
			public const int dark = 2131230914;
			public const int decor_content_parent = 2131230915;
			public const int default_activity_button = 2131230916;
			public const int design_bottom_sheet = 2131230917;
			public const int design_menu_item_action_area = 2131230918;
			public const int design_menu_item_action_area_stub = 2131230919;
			public const int design_menu_item_text = 2131230920;
			public const int design_navigation_view = 2131230921;
			public const int dialog_button = 2131230922;
			public const int disableHome = 2131230923;
			public const int edit_query = 2131230924;
			public const int end = 2131230925;
			public const int end_padder = 2131230926;
			public const int enterAlways = 2131230927;
			public const int enterAlwaysCollapsed = 2131230928;
			public const int exitUntilCollapsed = 2131230929;
			public const int expand_activities_button = 2131230930;
			public const int expanded_menu = 2131230931;
			public const int fill = 2131230932;
			public const int filled = 2131230935;
			public const int fill_horizontal = 2131230933;
			public const int fill_vertical = 2131230934;
			public const int @fixed = 2131230936;
			public const int flyoutcontent_appbar = 2131230937;
			public const int flyoutcontent_recycler = 2131230938;
			public const int forever = 2131230939;
			public const int FUNCTION = 2131230723;
			public const int ghost_view = 2131230940;
			public const int ghost_view_holder = 2131230941;
			public const int group_divider = 2131230942;
			public const int home = 2131230943;
			public const int homeAsUp = 2131230944;
			public const int hybrid = 2131230945;
			public const int icon = 2131230946;
			public const int icon_group = 2131230947;
			public const int icon_only = 2131230948;
			public const int ifRoom = 2131230949;
			public const int image = 2131230950;
			public const int imgActividad = 2131230951;
			public const int imgActivos = 2131230952;
			public const int imgAdmistracion = 2131230953;
			public const int imgAgregar = 2131230954;
			public const int imgAnteriorCliente = 2131230955;
			public const int imgAnteriorFinalizar = 2131230956;
			public const int imgArticulos = 2131230957;
			public const int imgCaja = 2131230958;
			public const int imgCelularEscaner = 2131230959;
			public const int imgClientes = 2131230960;
			public const int imgConexionLocal = 2131230961;
			public const int imgConexionRemota = 2131230962;
			public const int imgConfig = 2131230963;
			public const int imgConfiguracionCelular = 2131230964;
			public const int imgConsultaVentas = 2131230965;
			public const int imgContadores = 2131230966;
			public const int imgCtaClientes = 2131230967;
			public const int imgCuenta = 2131230968;
			public const int imgEfectivo = 2131230969;
			public const int imgEnviados = 2131230970;
			public const int imgFactura = 2131230971;
			public const int imgFoto = 2131230972;
			public const int imgGenerarCodigo = 2131230973;
			public const int imgIcono = 2131230974;
			public const int imgIconoMensaje = 2131230975;
			public const int imgImagenArticulos = 2131230976;
			public const int imgImagenArticulosRemoto = 2131230977;
			public const int imgInactivos = 2131230978;
			public const int imgMas1Mes = 2131230979;
			public const int imgMostrarTodo = 2131230980;
			public const int imgPagos = 2131230981;
			public const int imgPendientes = 2131230982;
			public const int imgReportarVisita = 2131230983;
			public const int imgSiguienteArticulos = 2131230984;
			public const int imgSiguienteCliente = 2131230985;
			public const int imgTarjeta = 2131230986;
			public const int imgUbicacion = 2131230987;
			public const int info = 2131230988;
			public const int italic = 2131230989;
			public const int item_touch_helper_previous_elevation = 2131230990;
			public const int labeled = 2131230991;
			public const int largeLabel = 2131230992;
			public const int layout = 2131230993;
			public const int lblAbonado = 2131230994;
			public const int lblActividad = 2131230995;
			public const int lblActivos = 2131230996;
			public const int lblActivostxt = 2131230997;
			public const int lblAdmistracion = 2131230998;
			public const int lblApellidoContador = 2131230999;
			public const int lblApellidoNombre = 2131231000;
			public const int lblArticulo = 2131231001;
			public const int lblArticulos = 2131231002;
			public const int lblAño = 2131231003;
			public const int lblAñoArranque = 2131231004;
			public const int lblCaja = 2131231005;
			public const int lblCantidad = 2131231006;
			public const int lblCantidadCelulares = 2131231007;
			public const int lblCantidadMeses = 2131231008;
			public const int lblCargarImagen = 2131231009;
			public const int lblCargarImagenRemoto = 2131231010;
			public const int lblCelContador = 2131231011;
			public const int lblCelEmpresa = 2131231012;
			public const int lblCelular = 2131231013;
			public const int lblCelularEscaner = 2131231014;
			public const int lblCelulares = 2131231015;
			public const int lblCheque = 2131231016;
			public const int lblCierreCaja = 2131231017;
			public const int lblCiuadad = 2131231018;
			public const int lblCliente = 2131231019;
			public const int lblCodigoArticulo = 2131231020;
			public const int lblCodigoGenerado = 2131231021;
			public const int lblColor = 2131231022;
			public const int lblConfiguracion = 2131231023;
			public const int lblConsultaVenta = 2131231024;
			public const int lblContacto = 2131231025;
			public const int lblContraseñaContador = 2131231026;
			public const int lblCtaClientes = 2131231027;
			public const int lblCuenta = 2131231028;
			public const int lblCuit = 2131231029;
			public const int lblCuitContador = 2131231030;
			public const int lblCuitEmpresa = 2131231031;
			public const int lblDescuento = 2131231032;
			public const int lblDetalleCtasCtes = 2131231033;
			public const int lblDetalleCtasctes = 2131231034;
			public const int lblDeuda = 2131231035;
			public const int lblDeudor = 2131231036;
			public const int lblDiferencia = 2131231037;
			public const int lblDireccion = 2131231038;
			public const int lblDireccionContador = 2131231039;
			public const int lblDireccionEmpresa = 2131231040;
			public const int lblEfectivo = 2131231041;
			public const int lblEmail = 2131231042;
			public const int lblEmailContador = 2131231043;
			public const int lblEmailEmpresa = 2131231044;
			public const int lblEmailPagos = 2131231045;
			public const int lblEmpresa = 2131231046;
			public const int lblEnviados = 2131231047;
			public const int lblEquipos = 2131231048;
			public const int lblError = 2131231049;
			public const int lblEspacio = 2131231050;
			public const int lblEstado = 2131231051;
			public const int lblEstadoConsulta = 2131231052;
			public const int lblEstadoEnviada = 2131231053;
			public const int lblEstadoError = 2131231054;
			public const int lblEstadoFinalizada = 2131231055;
			public const int lblEstadoRecibida = 2131231056;
			public const int lblEstadoServidor = 2131231057;
			public const int lblFactura = 2131231058;
			public const int lblFamilia = 2131231059;
			public const int lblFecha = 2131231060;
			public const int lblFechaCtaCte = 2131231061;
			public const int lblFechaDesde = 2131231062;
			public const int lblFechaHasta = 2131231063;
			public const int lblFinalizada = 2131231064;
			public const int lblGrupoMedida = 2131231065;
			public const int lblHoraFinal = 2131231066;
			public const int lblHoraINicial = 2131231067;
			public const int lblIVA = 2131231068;
			public const int lblIdEmpresa = 2131231069;
			public const int lblIdVersion = 2131231070;
			public const int lblIdVersionCSPagos = 2131231071;
			public const int lblIdVersionCSRest = 2131231072;
			public const int lblImporte = 2131231073;
			public const int lblInactivos = 2131231074;
			public const int lblInactivostxt = 2131231075;
			public const int lblIncrementoTarjeta = 2131231076;
			public const int lblIndicadoPorUsuario = 2131231077;
			public const int lblInfoDescarga = 2131231078;
			public const int lblInicioActividad = 2131231079;
			public const int lblInicioCaja = 2131231080;
			public const int lblIpContraseña = 2131231081;
			public const int lblIpPublica = 2131231082;
			public const int lblLatitud = 2131231083;
			public const int lblListaCelulares = 2131231084;
			public const int lblLocalidadContador = 2131231085;
			public const int lblLongitud = 2131231086;
			public const int lblMas1mes = 2131231087;
			public const int lblMas1mestxt = 2131231088;
			public const int lblMedida = 2131231089;
			public const int lblMensaje = 2131231090;
			public const int lblMensajeDetalle = 2131231091;
			public const int lblMes = 2131231092;
			public const int lblMesArranque = 2131231093;
			public const int lblMotivo = 2131231094;
			public const int lblNombreContador = 2131231095;
			public const int lblNomnreArticulo = 2131231096;
			public const int lblNota = 2131231097;
			public const int lblNotaCredito = 2131231098;
			public const int lblNroFactura = 2131231099;
			public const int lblNroPedido = 2131231100;
			public const int lblObservacionActividad = 2131231101;
			public const int lblObservacionDetalle = 2131231102;
			public const int lblObservacionPedido = 2131231103;
			public const int lblOtroPrecio = 2131231104;
			public const int lblPago = 2131231105;
			public const int lblPagoDeuda = 2131231106;
			public const int lblPagos = 2131231107;
			public const int lblPagosCanceladoCtaCte = 2131231108;
			public const int lblPagosCtaCte = 2131231109;
			public const int lblPendientes = 2131231110;
			public const int lblPlan = 2131231111;
			public const int lblPrecioCosto = 2131231112;
			public const int lblPrecioPromocion = 2131231113;
			public const int lblPrecioUnitario = 2131231114;
			public const int lblPrecioVenta = 2131231115;
			public const int lblPrimertxt = 2131231116;
			public const int lblProveedor = 2131231117;
			public const int lblProvinciaContador = 2131231118;
			public const int lblRazonSocial = 2131231119;
			public const int lblRecibida = 2131231120;
			public const int lblReportarVisita = 2131231121;
			public const int lblRubro = 2131231122;
			public const int lblSaldo = 2131231123;
			public const int lblSaldoActual = 2131231124;
			public const int lblSegundotxt = 2131231125;
			public const int lblStock = 2131231126;
			public const int lblStockActual = 2131231127;
			public const int lblStockMaximo = 2131231128;
			public const int lblStockMinimo = 2131231129;
			public const int lblSumaTotal = 2131231130;
			public const int lblTarjeta = 2131231131;
			public const int lblTelefono = 2131231132;
			public const int lblTextoLector = 2131231133;
			public const int lblTitulo = 2131231134;
			public const int lblTituloArticulos = 2131231135;
			public const int lblTituloCaja = 2131231136;
			public const int lblTituloCliente = 2131231137;
			public const int lblTituloConfiguracion = 2131231138;
			public const int lblTituloContador = 2131231139;
			public const int lblTituloEnviado = 2131231140;
			public const int lblTituloEscritorio = 2131231141;
			public const int lblTituloFinalizar = 2131231142;
			public const int lblTituloGeneradorCodigo = 2131231143;
			public const int lblTituloImagen = 2131231144;
			public const int lblTituloMensaje = 2131231145;
			public const int lblTituloMovimientoCaja = 2131231146;
			public const int lblTituloPendientes = 2131231147;
			public const int lblTituloReporteVisita = 2131231148;
			public const int lblTituloRespuestaFE = 2131231149;
			public const int lblTituloTurno = 2131231150;
			public const int lblTotal = 2131231151;
			public const int lblTotalFactura = 2131231152;
			public const int lblUbicacion = 2131231153;
			public const int lblUsuario = 2131231154;
			public const int lblUsuarioContador = 2131231155;
			public const int lblVarios = 2131231156;
			public const int lblVersion = 2131231157;
			public const int lblVersionCSPagos = 2131231158;
			public const int lblVersionCSRest = 2131231159;
			public const int left = 2131231160;
			public const int light = 2131231161;
			public const int line1 = 2131231162;
			public const int line3 = 2131231163;
			public const int linearLayout2 = 2131231164;
			public const int listMode = 2131231165;
			public const int list_item = 2131231166;
			public const int main_appbar = 2131231167;
			public const int main_tablayout = 2131231168;
			public const int main_toolbar = 2131231169;
			public const int main_viewpager = 2131231170;
			public const int masked = 2131231171;
			public const int media_actions = 2131231172;
			public const int message = 2131231173;
			public const int META = 2131230724;
			public const int middle = 2131231174;
			public const int mini = 2131231175;
			public const int mtrl_child_content_container = 2131231176;
			public const int mtrl_internal_children_alpha_tag = 2131231177;
			public const int multiply = 2131231178;
			public const int navigation_header_container = 2131231179;
			public const int never = 2131231180;
			public const int none = 2131231181;
			public const int normal = 2131231182;
			public const int notification_background = 2131231183;
			public const int notification_main_column = 2131231184;
			public const int notification_main_column_container = 2131231185;
			public const int off = 2131231186;
			public const int omgPagosPendientes = 2131231187;
			public const int on = 2131231188;
			public const int outline = 2131231189;
			public const int parallax = 2131231190;
			public const int parentPanel = 2131231191;
			public const int parent_matrix = 2131231192;
			public const int pin = 2131231193;
			public const int progresBar = 2131231194;
			public const int progresBarRV = 2131231195;
			public const int progress_circular = 2131231196;
			public const int progress_horizontal = 2131231197;
			public const int radio = 2131231198;
			public const int rcvArticulos = 2131231199;
			public const int rcvCajaMoviemientos = 2131231200;
			public const int rcvClientes = 2131231201;
			public const int rcvConsultaVenta = 2131231202;
			public const int rcvContadores = 2131231203;
			public const int rcvCtasCtes = 2131231204;
			public const int rcvListaCelulares = 2131231205;
			public const int rcvListaPagos = 2131231206;
			public const int rcvMensajes = 2131231207;
			public const int rcvPedidos = 2131231208;
			public const int rcvPedidosEnviado = 2131231209;
			public const int relativeLayout2 = 2131231210;
			public const int right = 2131231211;
			public const int right_icon = 2131231212;
			public const int right_side = 2131231213;
			public const int rlCuit = 2131231214;
			public const int satellite = 2131231215;
			public const int save_non_transition_alpha = 2131231216;
			public const int save_overlay_view = 2131231217;
			public const int screen = 2131231218;
			public const int scroll = 2131231219;
			public const int scrollIndicatorDown = 2131231220;
			public const int scrollIndicatorUp = 2131231221;
			public const int scrollView = 2131231222;
			public const int scrollable = 2131231223;
			public const int search_badge = 2131231224;
			public const int search_bar = 2131231225;
			public const int search_button = 2131231226;
			public const int search_close_btn = 2131231227;
			public const int search_edit_frame = 2131231228;
			public const int search_go_btn = 2131231229;
			public const int search_mag_icon = 2131231230;
			public const int search_plate = 2131231231;
			public const int search_src_text = 2131231232;
			public const int search_voice_btn = 2131231233;
			public const int select_dialog_listview = 2131231234;
			public const int selected = 2131231235;
			public const int shellcontent_appbar = 2131231236;
			public const int shellcontent_toolbar = 2131231237;
			public const int SHIFT = 2131230725;
			public const int shortcut = 2131231238;
			public const int showCustom = 2131231239;
			public const int showHome = 2131231240;
			public const int showTitle = 2131231241;
			public const int sliding_tabs = 2131231242;
			public const int smallLabel = 2131231243;
			public const int snackbar_action = 2131231244;
			public const int snackbar_text = 2131231245;
			public const int snap = 2131231246;
			public const int snapMargins = 2131231247;
			public const int spacer = 2131231248;
			public const int split_action_bar = 2131231249;
			public const int spnActividad = 2131231250;
			public const int spnCelulares = 2131231251;
			public const int spnCliente = 2131231252;
			public const int spnColor = 2131231253;
			public const int spnEquipos = 2131231254;
			public const int spnFamilia = 2131231255;
			public const int spnGrupoMedida = 2131231256;
			public const int spnIVA = 2131231257;
			public const int spnMedida = 2131231258;
			public const int spnPlan = 2131231259;
			public const int spnProveedor = 2131231260;
			public const int spnRubro = 2131231261;
			public const int spnTrunos = 2131231262;
			public const int spnUsuarios = 2131231263;
			public const int src_atop = 2131231264;
			public const int src_in = 2131231265;
			public const int src_over = 2131231266;
			public const int standard = 2131231267;
			public const int start = 2131231268;
			public const int status_bar_latest_event_content = 2131231269;
			public const int stretch = 2131231270;
			public const int submenuarrow = 2131231271;
			public const int submit_area = 2131231272;
			public const int SYM = 2131230726;
			public const int tabMode = 2131231273;
			public const int tag_accessibility_actions = 2131231274;
			public const int tag_accessibility_clickable_spans = 2131231275;
			public const int tag_accessibility_heading = 2131231276;
			public const int tag_accessibility_pane_title = 2131231277;
			public const int tag_screen_reader_focusable = 2131231278;
			public const int tag_transition_group = 2131231279;
			public const int tag_unhandled_key_event_manager = 2131231280;
			public const int tag_unhandled_key_listeners = 2131231281;
			public const int terrain = 2131231282;
			public const int text = 2131231283;
			public const int text2 = 2131231284;
			public const int textSpacerNoButtons = 2131231285;
			public const int textSpacerNoTitle = 2131231286;
			public const int textStart = 2131231287;
			public const int text_input_password_toggle = 2131231288;
			public const int textinput_counter = 2131231289;
			public const int textinput_error = 2131231290;
			public const int textinput_helper_text = 2131231291;
			public const int time = 2131231292;
			public const int title = 2131231293;
			public const int titleDividerNoCustom = 2131231294;
			public const int title_template = 2131231295;
			public const int toolbar = 2131231296;
			public const int top = 2131231297;
			public const int topPanel = 2131231298;
			public const int touch_outside = 2131231299;
			public const int transition_current_scene = 2131231300;
			public const int transition_layout_save = 2131231301;
			public const int transition_position = 2131231302;
			public const int transition_scene_layoutid_cache = 2131231303;
			public const int transition_transform = 2131231304;
			public const int txtActividad = 2131231305;
			public const int txtApellidoContador = 2131231306;
			public const int txtApellidoNombre = 2131231307;
			public const int txtArticulo = 2131231308;
			public const int txtAño = 2131231309;
			public const int txtAñoArranque = 2131231310;
			public const int txtBusqueda = 2131231311;
			public const int txtBusquedaArticulo = 2131231312;
			public const int txtBusquedaCliente = 2131231313;
			public const int txtBusquedaEmpresa = 2131231314;
			public const int txtCanceladoCtaCte = 2131231315;
			public const int txtCantidad = 2131231316;
			public const int txtCantidadCelulares = 2131231317;
			public const int txtCantidadMeses = 2131231318;
			public const int txtCelContador = 2131231319;
			public const int txtCelEmpresa = 2131231320;
			public const int txtCelular = 2131231321;
			public const int txtCheque = 2131231322;
			public const int txtCierreCaja = 2131231323;
			public const int txtCliente = 2131231324;
			public const int txtCodigo = 2131231325;
			public const int txtCodigoArticulo = 2131231326;
			public const int txtCodigoGenerado = 2131231327;
			public const int txtCodigoValidacion = 2131231328;
			public const int txtContacto = 2131231329;
			public const int txtContraseña = 2131231330;
			public const int txtContraseñaContador = 2131231331;
			public const int txtCuit = 2131231332;
			public const int txtCuitContador = 2131231333;
			public const int txtCuitEmpresa = 2131231334;
			public const int txtCuitEmpresaAlta = 2131231335;
			public const int txtDescuento = 2131231336;
			public const int txtDeudor = 2131231337;
			public const int txtDiferencia = 2131231338;
			public const int txtDireccion = 2131231339;
			public const int txtDireccionContador = 2131231340;
			public const int txtDireccionEmpresa = 2131231341;
			public const int txtEfectivo = 2131231342;
			public const int txtEmail = 2131231343;
			public const int txtEmailContador = 2131231344;
			public const int txtEmailEmpresa = 2131231345;
			public const int txtEmpresa = 2131231346;
			public const int txtEmpresa1 = 2131231347;
			public const int txtEmpresaAlta = 2131231348;
			public const int txtEstado = 2131231349;
			public const int txtFecha = 2131231350;
			public const int txtFinal = 2131231351;
			public const int txtFinal1 = 2131231352;
			public const int txtIdEmpresa = 2131231353;
			public const int txtIdVersion = 2131231354;
			public const int txtIdVersionCSPagos = 2131231355;
			public const int txtIdVersionCSRest = 2131231356;
			public const int txtImporte = 2131231357;
			public const int txtIncrementoTarjeta = 2131231358;
			public const int txtIndicadoPorUsuario = 2131231359;
			public const int txtInicioActivida = 2131231360;
			public const int txtInicioCaja = 2131231361;
			public const int txtIpContraseña = 2131231362;
			public const int txtIpPublica = 2131231363;
			public const int txtIpServidor = 2131231364;
			public const int txtLocalidadContador = 2131231365;
			public const int txtMensaje = 2131231366;
			public const int txtMesArranque = 2131231367;
			public const int txtMesPago = 2131231368;
			public const int txtMotivo = 2131231369;
			public const int txtNombreContador = 2131231370;
			public const int txtNotaCredito = 2131231371;
			public const int txtNroFactura = 2131231372;
			public const int txtNroPedido = 2131231373;
			public const int txtObservacionActividad = 2131231374;
			public const int txtObservacionDetalle = 2131231375;
			public const int txtObservacionPedido1 = 2131231376;
			public const int txtPago = 2131231377;
			public const int txtPagosCtaCte = 2131231378;
			public const int txtPrecio = 2131231379;
			public const int txtPrecioCosto = 2131231380;
			public const int txtPrecioPromocion = 2131231381;
			public const int txtPrecioVenta = 2131231382;
			public const int txtPrimero = 2131231383;
			public const int txtProvinciaContador = 2131231384;
			public const int txtRazonSocial = 2131231385;
			public const int txtSaldo = 2131231386;
			public const int txtSegundo = 2131231387;
			public const int txtStockActual = 2131231388;
			public const int txtStockMaximo = 2131231389;
			public const int txtStockMinimo = 2131231390;
			public const int txtTarjeta = 2131231391;
			public const int txtTelefono = 2131231392;
			public const int txtTotal = 2131231393;
			public const int txtUsuario = 2131231394;
			public const int txtUsuarioContador = 2131231395;
			public const int txtVarios = 2131231396;
			public const int txtVersion = 2131231397;
			public const int txtVersionCSPagos = 2131231398;
			public const int txtVersionCSRest = 2131231399;
			public const int @unchecked = 2131231400;
			public const int uniform = 2131231401;
			public const int unlabeled = 2131231402;
			public const int up = 2131231403;
			public const int useLogo = 2131231404;
			public const int view_offset_helper = 2131231405;
			public const int visible = 2131231406;
			public const int wide = 2131231407;
			public const int withText = 2131231408;
			public const int wrap_content = 2131231409;

			public const int btnAbonarCtaCte = 2131231410;
			public const int btnCancelarConsStock = 2131231411;
			public const int btnEmpresaPC = 2131231412;
			public const int btnEstadoEnviado = 2131231413;
			public const int btnEstadoFinalizado = 2131231414;
			public const int btnEstadoRecibido = 2131231415;
			public const int btnMostrarComprobantePC = 2131231416;
			public const int btnNueoGrupo = 2131231417;
			public const int btnPendientePC = 2131231418;
			public const int img_view = 2131231419;
			public const int imgAdministracion = 2131231420;
			public const int imgAnterior = 2131231421;
			public const int imgCodigoPago = 2131231422;
			public const int imgCtasClientes = 2131231423;
			public const int imgLectorCelular = 2131231424;
			public const int imgMasDeUnMes = 2131231425;
			public const int lblAdministracion = 2131231426;
			public const int lblMasDeUnMes = 2131231427;
			public const int lblNonbreArticulo = 2131231428;
			public const int pbDoble = 2131231429;
			public const int progressBar = 2131231430;
			public const int progressBarConsStock = 2131231431;
			public const int spnGrupóMedida = 2131231432;
			public const int spnProveedores = 2131231433;
			public const int txtAñoAE = 2131231434;
			public const int txtAñoPC = 2131231435;
			public const int txtEmailPC = 2131231436;
			public const int txtEmpresaAE = 2131231437;
			public const int txtEmpresaPC = 2131231438;
			public const int txtEstadoPC = 2131231439;
			public const int txtFechaPagoPC = 2131231440;
			public const int txtImportePC = 2131231441;
			public const int txtMesAE = 2131231442;
			public const int txtMesPC = 2131231443;
			public const int txtObservacion = 2131231444;

			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Id() {
			}
		}
		
		public class Layout {
			
			public const int activity_bEscritorioLocal = 2131427328;
			
			public const int activity_bEscritorioRemoto = 2131427329;
			
			public const int activity_lrcaja = 2131427330;
			
			public const int activity_lrcaja_montos = 2131427331;
			
			public const int bEmpresaConfiguracion = 2131427332;
			
			public const int cChatPagosAgregarEmpresa = 2131427333;
			
			public const int cChatPagosComprobante = 2131427334;
			
			public const int cChatPagosConfirmar = 2131427335;
			
			public const int ctaAbonarCtasCtes = 2131427336;
			
			public const int facl_cargaConsulta = 2131427337;
			
			public const int FacturaPedido = 2131427338;
			
			public const int feFactura = 2131427339;
			
			public const int iniciar = 2131427340;
			
			public const int lEscritorio = 2131427341;
			
			public const int lEscritorioAdministracion = 2131427342;
			
			public const int mensaje = 2131427343;
			
			public const int spinner_item = 2131427344;
			
			public const int SubArticuloTermArticulo = 2131427345;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Style {
			
			public const int DialogAnimation = 2131755008;
		}
    }
}
#pragma warning restore 1591
