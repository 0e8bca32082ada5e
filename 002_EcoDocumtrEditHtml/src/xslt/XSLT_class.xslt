<?xml version="1.0" encoding="utf-8"?>
<!-- A class page: the class's documentation, then a row for each attribute, method and far association end. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html"/>
  <xsl:template match="/contents/Class">
    <html>
      <head><title><xsl:value-of select="Name"/></title><link rel="stylesheet" type="text/css" href="style.css"/></head>
      <body>
        <p><a href="index.htm">Index</a></p>
        <h1><xsl:value-of select="Name"/></h1>
        <div><xsl:value-of select="doc" disable-output-escaping="yes"/></div>
        <table>
          <xsl:for-each select="Attribute|Method|AssociationEnd">
            <tr>
              <td class="feature">
                <xsl:choose>
                  <xsl:when test="@href"><a href="{@href}.htm"><xsl:value-of select="modlrstring"/></a></xsl:when>
                  <xsl:otherwise><xsl:value-of select="modlrstring"/></xsl:otherwise>
                </xsl:choose>
              </td>
              <td><xsl:value-of select="doc" disable-output-escaping="yes"/></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
